/*
 * A forecast day: the shared weather values plus start and end times and high and low
 * temperatures, in the unit system passed to the constructor.
 */
using System;

namespace ALVEVAN.Weather
{
    /// <summary>
    /// 一段时间（预报中的一天）的天气。
    /// </summary>
    public class WeatherRange : Weather
    {
        public WeatherRange(UnitsSystems u)
            : base(u)
        {
        }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public double HighTemperature { get; set; }

        public double LowTemperature { get; set; }
    }
}

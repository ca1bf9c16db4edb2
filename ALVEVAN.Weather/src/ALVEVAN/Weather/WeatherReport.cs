/*
 * Holds a place's latest reading and its forecast days; the forecast list starts empty, never
 * null, so days can be added to it without a check.
 */
using System.Collections.Generic;

namespace ALVEVAN.Weather
{
    /// <summary>
    /// 天气报告：地区、单位制、当前天气和预报。
    /// </summary>
    public class WeatherReport
    {
        public WeatherReport()
        {
            this.Forecast = new List<WeatherRange>();
        }

        public MsnLocation Location { get; set; }

        public UnitsSystems UnitsSystem { get; set; }

        public WeatherPoint LatestWeather { get; set; }

        public List<WeatherRange> Forecast { get; set; }

        public int SkyCode { get; set; }
    }
}

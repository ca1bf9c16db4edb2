/*
 * Stores each temperature as a raw double in a private field and hands it out rounded down, so
 * every reading the display binds to is a whole number. Two read-only text properties build on
 * those rounded getters, one adding a degree sign and one joining low and high into a range. The
 * unit system is only passed through to the base constructor.
 */
using System;
using System.Xml.Serialization;
using ALVEVAN.Helper;

namespace ALVEVAN.Weather
{
    /// <summary>
    /// 天气数据指针类。
    /// </summary>
    public class WeatherPoint : Weather
    {
        /// <summary>
        /// Backing fields keep the unrounded value as set, and rounding happens only on read:
        /// setting 21.7 stores 21.7, but the getter returns 21.
        /// </summary>
        private double temperature;
        private double feelsLike;
        private double highTemperature;
        private double lowTemperature;

        /// <summary>
        /// 构造函数。
        /// </summary>
        /// <param name="u">单位制。</param>
        public WeatherPoint(UnitsSystems u)
            : base(u)
        {
        }

        /// <summary>
        /// 该指针的时间（ 2010-07-25 00:00:00）。该属性无参考意义。
        /// </summary>
        public DateTime Time { get; set; }

        /// <summary>
        /// 当前实况气温（向下取整）。
        /// </summary>
        public double Temperature
        {
            get
            {
                // Math.Floor rounds toward negative infinity, not toward zero, so 21.7 becomes 21
                // while -3.2 becomes -4, which matters for sub-zero readings.
                return Math.Floor(temperature);
            }
            set
            {
                temperature = value;
            }
        }

        /// <summary>
        /// 当前实况气温文本。
        /// </summary>
        public string TemperatureString
        {
            get
            {
                // Reads the floored getter, so the text never shows a fraction; 21.7 yields "21°".
                return Temperature.ToString() + "°";
            }
        }

        /// <summary>
        /// 当前体感气温。
        /// </summary>
        public double FeelsLike
        {
            get
            {
                return Math.Floor(feelsLike);
            }
            set
            {
                feelsLike = value;
            }
        }

        /// <summary>
        /// 最高气温。
        /// </summary>
        public double HighTemperature
        {
            get
            {
                return Math.Floor(highTemperature);
            }
            set
            {
                highTemperature = value;
            }
        }

        /// <summary>
        /// 最低气温。
        /// </summary>
        public double LowTemperature
        {
            get
            {
                return Math.Floor(lowTemperature);
            }
            set
            {
                lowTemperature = value;
            }
        }

        /// <summary>
        /// 气温区间信息。
        /// </summary>
        public string TemperatureRangeString
        {
            get
            {
                // Both ends are floored before joining, so low 12.9 and high 25.3 give "12°~25°";
                // nothing checks that low is below high.
                return LowTemperature.ToString() + "°~" + HighTemperature.ToString() + "°";
            }
        }
    }
}

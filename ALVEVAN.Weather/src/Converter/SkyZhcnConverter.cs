/*
 * Turns a numeric sky-condition code into a short Chinese weather word for WPF data binding. The
 * incoming value is made into text and parsed as an integer, then a switch groups code numbers
 * under ten words. Anything that fails to parse, or falls outside the listed numbers, gives an
 * empty string. The reverse direction returns the value unchanged, so a two-way binding would
 * write the word back to its source, not the code.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.ComponentModel.Design;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using ALVEVAN.Helper;

namespace ALVEVAN.Weather.Converter
{
    /// <summary>
    /// Skycon 类型值的转换器。
    /// </summary>
    public class SkyZhcnConverter : IValueConverter
    {
        /// <summary>
        /// 将天气码的值转换为文本。
        /// </summary>
        /// <param name="value">实际上是一个天气码的值。</param>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // TryParse leaves 0 on failure, and a null value becomes an empty string first, so
            // ToString is never called on null. Both paths end at 0, which has no case and so
            // gives empty text. The string "26" and the integer 26 both parse to 26, but "26.5"
            // fails and becomes 0.
            int skyCode = 0;
            int.TryParse(value == null ? string.Empty : value.ToString(), out skyCode);

            string result = string.Empty;

            // Every code from 1 through 47 appears exactly once, and case order has no effect. For
            // example, 27 matches the first group and returns 晴.
            switch (skyCode)
            {
                case 28:
                case 27:
                case 26:
                    result = "晴";
                    break;
                case 39:
                case 45:
                case 46:
                case 35:
                    result = "雨夹雪";
                    break;
                case 19:
                case 22:
                case 20:
                case 21:
                    result = "雾";
                    break;
                case 29:
                case 30:
                case 33:
                    result = "霾";
                    break;
                case 5:
                case 13:
                case 18:
                case 43:
                case 42:
                case 15:
                case 14:
                case 16:
                case 41:
                case 25:
                    result = "冰雹";
                    break;
                case 4:
                case 47:
                case 37:
                case 38:
                case 3:
                case 2:
                case 1:
                    result = "雷";
                    break;
                case 44:
                case 31:
                case 32:
                case 34:
                case 36:
                    result = "局部多云";
                    break;
                case 23:
                case 24:
                    result = "风";
                    break;
                case 40:
                case 9:
                case 10:
                case 12:
                case 11:
                    result = "雨";
                    break;
                case 17:
                case 8:
                case 7:
                case 6:
                    result = "雪";
                    break;
                // Codes with no case, such as 0, 48 or any negative number, return an empty string
                // rather than null, so a bound text element simply shows nothing.
                default:
                    result = string.Empty;
                    break;
            }
            return result;
        }

        /// <summary>
        /// 反向转换方法。
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returns the incoming value untouched, because nothing here maps a word back to a
            // code.
            return value;
        }
    }
}

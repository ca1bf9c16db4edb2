/*
 * Turns English three-letter weekday abbreviations into Chinese weekday names for WPF bindings,
 * passing any other text through unchanged.
 */
namespace ALVEVAN.Weather.Converter
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    public class WeekZhcnConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType,
             object parameter, CultureInfo culture)
        {
            string str = value.ToString();
            var result = str;
            // Matching is exact and case-sensitive: "Mon" becomes 星期一, but "mon" or "Monday" match
            // no case and come back as given.
            switch (str)
            {
                case "Mon":
                    result = "星期一";
                    break;
                case "Tue":
                    result = "星期二";
                    break;
                case "Wed":
                    result = "星期三";
                    break;
                case "Thu":
                    result = "星期四";
                    break;
                case "Fri":
                    result = "星期五";
                    break;
                case "Sat":
                    result = "星期六";
                    break;
                case "Sun":
                    result = "星期天";
                    break;
            }
            
            return result;
        }

        public object ConvertBack(object value, Type targetType,
             object parameter, CultureInfo culture)
        {
            // Returns its input unchanged, so a two-way binding writes the Chinese name back
            // rather than the abbreviation.
            return value;
        }
        
        #endregion
    }
}

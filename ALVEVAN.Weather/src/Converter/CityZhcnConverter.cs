/*
 * Maps a bound city name to the city attribute in the cached mapping document, first matching c
 * elements by cityZhcn, then cc elements by c through their parent; unmatched names pass through
 * unchanged.
 */
using System;
using System.Linq;
using System.Windows.Data;

namespace ALVEVAN.Weather.Converter
{
    public class CityZhcnConverter:IValueConverter
    {
        public object Convert(object value, Type targetType, 
            object parameter, System.Globalization.CultureInfo culture)
        {
            string city = value.ToString();
            string cityLiteral = ToXPathLiteral(city);
            // Only the first matching node is used when several share the name.
            if(ResourceLoader.GetCityMapping().SelectNodes("//c[@cityZhcn=" + cityLiteral + "]").Count>0){
                city = ResourceLoader.GetCityMapping().SelectNodes("//c[@cityZhcn=" + cityLiteral + "]")[0].Attributes["city"].Value;
            }
            else if (ResourceLoader.GetCityMapping().SelectNodes("//cc[@c=" + cityLiteral + "]").Count > 0)
            {
                city = ResourceLoader.GetCityMapping().SelectNodes("//cc[@c=" + cityLiteral + "]")[0].ParentNode.Attributes["city"].Value;
            }
            return city;

        }

        /// <summary>
        /// One-way only: values coming back are returned as is.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }

        /// <summary>
        /// Builds an XPath string literal using single quotes if possible, else double quotes, else
        /// concat; e.g. a'b"c becomes concat('a',"'",'b"c').
        /// </summary>
        private static string ToXPathLiteral(string text)
        {
            if (!text.Contains("'"))
                return "'" + text + "'";
            if (!text.Contains("\""))
                return "\"" + text + "\"";
            return "concat('" + text.Replace("'", "',\"'\",'") + "')";
        }
    }
}

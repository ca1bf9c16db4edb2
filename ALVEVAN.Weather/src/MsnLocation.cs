/*
 * Describes one forecast location as a bag of settable fields. A newly constructed instance is
 * already filled with a complete default location, so callers can use it without setting anything
 * and replace only what differs.
 */
namespace ALVEVAN.Weather
{
    /// <summary>
    /// Msn 地区类
    /// </summary>
    public class MsnLocation
    {
        /// <summary>
        /// 地区全称
        /// </summary>
        public string FullName { get; set; }

        /// <summary>
        /// 国家名
        /// </summary>
        public string Country { get; set; }

        /// <summary>
        /// 省份名（在国内部分城市这是空，如北京）
        /// </summary>
        public string State { get; set; }
        
        /// <summary>
        /// 城市名
        /// </summary>
        public string City { get; set; }

        /// <summary>
        /// 邮政编码
        /// </summary>
        public int? ZipCode { get; set; }
                
        /// <summary>
        /// 经度
        /// </summary>
        public double? Longitude { get; set; }

        /// <summary>
        /// 纬度
        /// </summary>
        public double? Latitude { get; set; }
   
        /// <summary>
        /// 温度类型，默认是 C。
        /// </summary>
        public char DegreeType { get; set; }

        /// <summary>
        /// 地区代码
        /// </summary>
        public string LocationCode { get; set; }

        /// <summary>
        /// 构造函数。
        /// </summary>
        public MsnLocation()
        {
            // Every field gets a value here, so a new instance holds no null strings.
            this.FullName = "CN|zh-cn|secn|100000|Beijing|1|1";
            this.Country = "中国";
            // State is the empty string rather than null, so text built from it needs no null
            // check.
            this.State = string.Empty;
            this.City = "北京市";
            // ZipCode, Longitude and Latitude are nullable, but the defaults fill them all; they
            // are null only if a caller clears them.
            this.ZipCode = 100000;
            this.Longitude = 116.388841343983;
            this.Latitude = 39.9124836225363;
            // DegreeType is a char, and the default is the letter C.
            this.DegreeType = 'C';
            this.LocationCode = "WP|Ob2SxP6p5vxSoaPL994hUWJXhAicTbfcrnMi2tZIBYY,secn";
        }
    }
}

/*
 * What a reading and a forecast share: the unit system, humidity, precipitation, and a sky
 * condition and wind vector that are ready to be filled in.
 */
namespace ALVEVAN.Weather
{
    public class Weather
    {
        public Weather(UnitsSystems u)
        {
            this.UnitsSystem = u;
            this.SkyCondition = new Sky();
            this.WindVector = new Wind();
        }

        public UnitsSystems UnitsSystem { get; set; }

        public double? Humidity { get; set; }

        public double? Precipitation { get; set; }

        public Sky SkyCondition { get; set; }

        public Wind WindVector { get; set; }
    }
}

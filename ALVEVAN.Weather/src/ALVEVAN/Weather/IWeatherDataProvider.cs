/*
 * A source of weather data: finds places for a search text and reads the latest report for one.
 */
using System.Collections.Generic;

namespace ALVEVAN.Weather
{
    public interface IWeatherDataProvider
    {
        List<MsnLocation> QueryLocations(string query);

        WeatherReport GetLatestWeatherReport(MsnLocation location, UnitsSystems us);
    }
}

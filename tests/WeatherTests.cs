/*
 * Tests the weather control's parts. The provider finds places by name and fetches reports in
 * either unit system through the default proxy. LocationStorage saves the chosen place to a JSON
 * file under the documents folder and reads it back. A corrupt file is deleted and replaced by the
 * default place. The storage tests share one fixed folder, so each runs only if that folder is
 * absent and removes it afterwards.
 */
using System;
using System.IO;
using ALVEVAN.Weather;
using LocationCache;
using Xunit;

namespace ALVEVAN.Tests
{
    /// <summary>
    /// The weather control's provider, reaching the stand-in weather service (stubs/weather.py)
    /// through the default proxy (http_proxy, set by run-tests.sh).
    /// </summary>
    public class WeatherProviderTests
    {
        /// <summary>
        /// xunit builds a new class instance for each test, so each test gets its own provider.
        /// </summary>
        private readonly MsnWeatherDataProvider provider = new MsnWeatherDataProvider();

        [Fact]
        public void QueryLocationsFindsPlacesAndNeedsTwoCharacters()
        {
            // A single character gives null, not an empty list.
            Assert.Null(provider.QueryLocations("P"));

            var locations = provider.QueryLocations("Portland");
            Assert.Equal(2, locations.Count);
            MsnLocation first = locations[0];
            Assert.Equal("Portland, OR, United States", first.FullName);
            Assert.Equal("Portland", first.City);
            Assert.Equal("OR", first.State);
            Assert.Equal("United States", first.Country);
            // ZipCode is numeric, and the coordinates are parsed to numbers.
            Assert.Equal(97201, first.ZipCode);
            Assert.Equal(45.5152, first.Latitude);
            Assert.Equal(-122.6784, first.Longitude);
            Assert.NotEqual(first.LocationCode, locations[1].LocationCode);
        }

        [Fact]
        public void ReportInMetricIsConvertedFromImperialAndUnknownPlaceGivesNull()
        {
            MsnLocation location = provider.QueryLocations("Seattle")[0];
            WeatherReport imperial = provider.GetLatestWeatherReport(location, UnitsSystems.Imperial);
            WeatherReport metric = provider.GetLatestWeatherReport(location, UnitsSystems.Metric);

            // The report keeps the very location object passed in.
            Assert.Same(location, imperial.Location);
            Assert.Equal(UnitsSystems.Imperial, imperial.UnitsSystem);
            Assert.Equal(UnitsSystems.Metric, metric.UnitsSystem);
            // The latest weather's high temperature and sky code come from the first forecast day,
            // and its date equals that day's start.
            Assert.Equal(imperial.Forecast[0].HighTemperature, imperial.LatestWeather.HighTemperature);
            Assert.Equal(imperial.LatestWeather.SkyCondition.SkyCode, imperial.SkyCode);
            Assert.Equal(imperial.Forecast[0].StartTime, imperial.LatestWeather.Time.Date);
            // Current and low temperatures in metric are floored: 51°F gives (51 - 32) * 5 / 9 ≈
            // 10.56, reported as 10.
            Assert.Equal(Math.Floor((imperial.LatestWeather.Temperature - 32) * 5 / 9), metric.LatestWeather.Temperature);
            Assert.Equal(Math.Floor((imperial.LatestWeather.LowTemperature - 32) * 5 / 9), metric.LatestWeather.LowTemperature);
            Assert.Equal(imperial.Forecast.Count, metric.Forecast.Count);
            for (int i = 0; i < imperial.Forecast.Count; i++)
            {
                // Forecast highs are not floored; they must match the plain conversion to six
                // decimal places.
                Assert.Equal((imperial.Forecast[i].HighTemperature - 32) * 5 / 9, metric.Forecast[i].HighTemperature, 6);
                Assert.Equal(imperial.Forecast[i].SkyCondition.SkyCondition, metric.Forecast[i].SkyCondition.SkyCondition);
            }

            // An unknown location code gives null rather than an exception.
            Assert.Null(provider.GetLatestWeatherReport(new MsnLocation { LocationCode = "no-such-place" }, UnitsSystems.Metric));
        }
    }

    /// <summary>
    /// LocationStorage's file, Documents/ALVEVAN/MonitorPluginNow/Location.json (under Mono the
    /// documents folder is $HOME). Each test needs that ALVEVAN folder absent, so it starts fresh
    /// and no one's file is touched, and removes it again at the end.
    /// </summary>
    public class LocationStorageTests
    {
        /// <summary>
        /// Under Mono the Personal folder is $HOME, so Root is $HOME/ALVEVAN.
        /// </summary>
        private static readonly string Root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "ALVEVAN");
        private static readonly string FilePath = Path.Combine(Root, "MonitorPluginNow", "Location.json");

        private static void InFreshFolder(Action test)
        {
            // Refuses to run if the folder is already there, so the cleanup in finally never
            // deletes an existing folder.
            Assert.False(Directory.Exists(Root), Root + " exists already");
            try
            {
                test();
            }
            finally
            {
                // Runs even when the test throws, so the next test again finds no folder.
                if (Directory.Exists(Root))
                    Directory.Delete(Root, true);
            }
        }

        [Fact]
        public void ChosenPlaceAndUnitsAreSavedAndReadBack()
        {
            InFreshFolder(() =>
            {
                // Each Location() call must return the same object, or the assignments below would
                // not reach Save.
                LocationStorage.Reload();
                // As the control commits a chosen place and Fahrenheit, then saves.
                LocationStorage.Location().LocationCode = "ST|seattle,secn";
                LocationStorage.Location().City = "Seattle";
                LocationStorage.Location().ZipCode = 98101;
                LocationStorage.Location().DegreeType = 'F';
                LocationStorage.Save();

                // Save created the missing folders as well as the file.
                Assert.True(File.Exists(FilePath));
                MsnLocation read = LocationStorage.Reload();
                Assert.Equal("ST|seattle,secn", read.LocationCode);
                Assert.Equal("Seattle", read.City);
                Assert.Equal(98101, read.ZipCode);
                Assert.Equal('F', read.DegreeType);
            });
        }

        [Fact]
        public void CorruptFileIsDeletedAndTheDefaultPlaceReturned()
        {
            InFreshFolder(() =>
            {
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                File.WriteAllText(FilePath, "{ not json");

                // Reload deletes the unreadable file and returns the default place: a new
                // MsnLocation's code, in Celsius.
                MsnLocation read = LocationStorage.Reload();

                Assert.Equal(new MsnLocation().LocationCode, read.LocationCode);
                Assert.Equal('C', read.DegreeType);
                Assert.False(File.Exists(FilePath));
            });
        }
    }
}

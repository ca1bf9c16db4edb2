/*
 * Queries a weather web service over HTTP and turns its XML replies into location and weather
 * objects. QueryLocations sends a search text and builds one MsnLocation per weatherLocation
 * element, splitting the comma-separated display name into city, state and country. The
 * LocationCode it keeps is what GetLatestWeatherReport later sends to fetch data for that place.
 * GetLatestWeatherReport reads the reply in one forward pass: it appends each forecast element as
 * a day-long WeatherRange, takes the current element as the latest WeatherPoint, and then copies
 * the first forecast's high and low onto that point. Values are built in Fahrenheit and converted
 * in place only when metric units are asked for, and both public methods catch every exception and
 * return null instead.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Xml;

using ALVEVAN.Business.Proxy;

namespace ALVEVAN.Weather
{
	/// <summary>
	/// Summary description for MsnWeatherDataProvider.
	/// </summary>
	public class MsnWeatherDataProvider:IWeatherDataProvider
	{
		#region public methods
        /// <summary>
        /// Returns null in two cases: when the query is too short, and when any step of the request
        /// or parsing throws. A reply with no weatherLocation elements gives an empty list instead.
        /// </summary>
        public List<MsnLocation> QueryLocations(string query)
		{
			// Queries of 0 or 1 characters return null before any request is made.
			if (query=="" || query.Length<2) //we need at least 2 characters for query
			{
				return null;
			}
			List<MsnLocation> msnLocations=new List<MsnLocation>();
			try
			{
                // The query is escaped and appended to the lookup URL, and each weatherLocation
                // element in the XML reply becomes one MsnLocation.
                string sURL = @"http://weather.msn.com/find.aspx?svc=lookup&src=outlook&weasearchstr=" + Uri.EscapeDataString(query);

				WebRequest wrGetURL;

				wrGetURL=WebRequest.Create(sURL);

                wrGetURL.Proxy = ProxySettings.GetWebProxy();

                using (WebResponse wrResponse = wrGetURL.GetResponse())
                {
                    using (System.IO.Stream objStream = wrResponse.GetResponseStream())
                    {
                        using (XmlTextReader xmlR = new XmlTextReader(objStream))
                        {
                            // With no resolver, the reader does not fetch external DTDs or
                            // entities that the response refers to.
                            xmlR.XmlResolver = null;
                            // Read each node
                            while (xmlR.Read())
                            {

                                // Check for a start element
                                if (xmlR.NodeType == XmlNodeType.Element)
                                {
                                    // Check for search results entry
                                    if (xmlR.Name.Equals("weatherLocation"))
                                    {
                                        string sFullName;
                                        string sState = "";
                                        string sCountry = "";
                                        xmlR.MoveToAttribute("weatherlocationname");
                                        sFullName = xmlR.Value;

                                        xmlR.MoveToAttribute("zipcode");
                                        int zipCode;
                                        // When TryParse fails, zipCode is 0 and the flag is false,
                                        // so ZipCode is stored as null rather than 0. Latitude and
                                        // longitude below follow the same pattern.
                                        bool zipSucess = Int32.TryParse(xmlR.Value, out zipCode);

                                        xmlR.MoveToAttribute("lat");
                                        double latitude;
                                        bool latSucess = Double.TryParse(xmlR.Value, out latitude);

                                        xmlR.MoveToAttribute("long");
                                        double longitude;
                                        bool lonSucess = Double.TryParse(xmlR.Value, out longitude);


                                        // The display name is split on commas, so "Seattle, WA,
                                        // United States" gives three parts.
                                        string[] fullNameParts = sFullName.Split(new char[] { ',' });

                                        // clean up of leading white space
                                        for (int x = 0; x < fullNameParts.Length; x++)
                                        {
                                            // Only one leading space is removed from each part, so
                                            // " WA" becomes "WA".
                                            if (fullNameParts[x][0] == ' ')
                                            {

                                                fullNameParts[x] = fullNameParts[x].Substring(1);
                                            }
                                        }

                                        string sCity = fullNameParts[0];
                                        // With two parts, the second is the country. With three,
                                        // they are city, state and country, so the example gives
                                        // City "Seattle", State "WA" and Country "United States".
                                        // A single part, or more than three, leaves State and
                                        // Country empty.
                                        if (fullNameParts.Length == 2)
                                            sCountry = fullNameParts[1];
                                        else if (fullNameParts.Length == 3)
                                        {
                                            sState = fullNameParts[1];
                                            sCountry = fullNameParts[2];
                                        }
                                        xmlR.MoveToAttribute("entityId");
                                        // The entityId is kept as LocationCode.
                                        // GetLatestWeatherReport sends it as its search string.
                                        string locationCode = xmlR.Value;
                                        MsnLocation msnLocation = new MsnLocation()
                                        {
                                            City = sCity,
                                            Country = sCountry,
                                            FullName = sFullName,
                                            Latitude = latSucess ? (double?)latitude : null,
                                            Longitude = lonSucess ? (double?)longitude : null,
                                            State = sState,
                                            ZipCode = zipSucess ? (int?)zipCode : null,
                                            LocationCode = locationCode
                                        };


                                        msnLocations.Add(msnLocation);
                                    }
                                }
                            }
                        }
                    }
                }
                if (wrGetURL != null)
                {
                    wrGetURL.Abort();
                    wrGetURL = null;
                }
			}
			catch
			{
				// Any failure discards locations already collected, so the caller gets null and
				// never a partial list.
				msnLocations=null;
			}
			return msnLocations;
        }
		/// <summary>
		/// Builds a report for a location from a single request. If anything throws, the caller
		/// receives null, not a partly filled report.
		/// </summary>
		public WeatherReport GetLatestWeatherReport(MsnLocation location,UnitsSystems us)
		{
        	WeatherReport wr=new WeatherReport();

			try
			{
				
                // The code that goes into the URL comes from the LocationCode filled in by
                // QueryLocations.
                string sURL = @"http://weather.msn.com/data.aspx?culture=en-US&src=outlook&weadegreetype=C&weasearchstr=" + location.LocationCode;
				WebRequest wrGetURL;
				
				wrGetURL=WebRequest.Create(sURL);
				
                wrGetURL.Proxy = ProxySettings.GetWebProxy();

                using (WebResponse wrResponse = wrGetURL.GetResponse())
                {
                    using (System.IO.Stream objStream = wrResponse.GetResponseStream())
                    {

                        using (XmlTextReader xmlR = new XmlTextReader(objStream))
                        {
                            xmlR.XmlResolver = null;

                            // Read each node and process some of them: (attributes)
                            string skyImgBase = @"http://weather.service.msn.com/i/";
                            // Forecast elements are added to wr.Forecast in document order. If a
                            // current element appears more than once, the last one becomes
                            // LatestWeather.
                            while (xmlR.Read())
                            {

                                // Check for a start element
                                if (xmlR.NodeType == XmlNodeType.Element)
                                {
                                    // Check for weather forecast
                                    if (xmlR.Name.Equals("forecast"))
                                    {
                                        // The range is created as Imperial because the service's
                                        // temperatures are read as Fahrenheit; ConvertToCelsius
                                        // changes them later only for metric reports.
                                        WeatherRange wRange = new WeatherRange(UnitsSystems.Imperial);

                                        xmlR.MoveToAttribute("high");
                                        double highTemp;
                                        // A missing or unparseable value leaves 0 here, which
                                        // means 0 °F; in a metric report that becomes
                                        // (5/9)*(0-32), about -17.8 °C.
                                        Double.TryParse(xmlR.Value, out highTemp);
                                        wRange.HighTemperature = highTemp;

                                        xmlR.MoveToAttribute("low");
                                        double lowTemp;
                                        Double.TryParse(xmlR.Value, out lowTemp);
                                        wRange.LowTemperature = lowTemp;

                                        // The forecast humidity is never read and is always set to
                                        // null.
                                        wRange.Humidity = null;

                                        xmlR.MoveToAttribute("precip");
                                        double precipation;
                                        Double.TryParse(xmlR.Value, out precipation);
                                        wRange.Precipitation = precipation;

                                        xmlR.MoveToAttribute("skytext");
                                        wRange.SkyCondition.SkyCondition = xmlR.Value;

                                        xmlR.MoveToAttribute("skycode");
                                        // The image URL is the base followed by the sky code and
                                        // "d.gif"; for example, code "32" gives base + "32d.gif".
                                        wRange.SkyCondition.SkyImageSource = skyImgBase + xmlR.Value + @"d.gif";
                                        int skyCode = 0;
                                        // If the sky code does not parse, SkyCode is 0, but the
                                        // image URL above still uses the raw text.
                                        Int32.TryParse(xmlR.Value, out skyCode);
                                        wRange.SkyCondition.SkyCode = skyCode;

                                        xmlR.MoveToAttribute("date");

                                        // The date is expected in year-month-day form. With fewer
                                        // than three parts, the indexing below throws and the
                                        // whole report becomes null.
                                        string[] dateParts = xmlR.Value.Split(new char[] { '-' });

                                        // first element is year, second month, third day
                                        int year;
                                        Int32.TryParse(dateParts[0], out year);
                                        int month;
                                        Int32.TryParse(dateParts[1], out month);
                                        int day;
                                        Int32.TryParse(dateParts[2], out day);
                                        // Each forecast covers one calendar day, from 00:00:00 to
                                        // 23:59:59. A failed parse leaves month or day at 0, which
                                        // makes the DateTime constructor throw, and the report
                                        // becomes null.
                                        DateTime start = new DateTime(year, month, day, 0, 0, 0);
                                        DateTime end = new DateTime(year, month, day, 23, 59, 59);

                                        wRange.StartTime = start;
                                        wRange.EndTime = end;

                                        wr.Forecast.Add(wRange);
                                    }


                                    // Check for weather results entry
                                    else if (xmlR.Name.Equals("current"))
                                    {

                                        // The current conditions are also built as Imperial, so
                                        // they can be converted together with the forecast.
                                        WeatherPoint wp = new WeatherPoint(UnitsSystems.Imperial);

                                        xmlR.MoveToAttribute("temperature");
                                        double temp;
                                        Double.TryParse(xmlR.Value, out temp);
                                        wp.Temperature = temp;

                                        xmlR.MoveToAttribute("feelslike");
                                        double feels;
                                        Double.TryParse(xmlR.Value, out feels);
                                        wp.FeelsLike = feels;

                                        xmlR.MoveToAttribute("humidity");
                                        double humid;
                                        Double.TryParse(xmlR.Value, out humid);
                                        wp.Humidity = humid;

                                        xmlR.MoveToAttribute("precip");
                                        double precipation;
                                        Double.TryParse(xmlR.Value, out precipation);
                                        wp.Precipitation = precipation;

                                        xmlR.MoveToAttribute("skytext");
                                        wp.SkyCondition.SkyCondition = xmlR.Value;

                                        xmlR.MoveToAttribute("skycode");
                                        int skyCode = 0;
                                        Int32.TryParse(xmlR.Value, out skyCode);
                                        // The sky code is stored on both the report and the point.
                                        // Only the point's copy is reset for each current element.
                                        wr.SkyCode = skyCode;
                                        wp.SkyCondition.SkyCode = skyCode;
                                        wp.SkyCondition.SkyImageSource = skyImgBase + xmlR.Value + @"d.gif";

                                        xmlR.MoveToAttribute("windspeed");
                                        char[] sep = new char[] { ' ' };
                                        // The wind text is split on spaces. Its first part is the
                                        // speed, so "12 mph" gives Speed 12 and sets no direction.
                                        string[] windParts = xmlR.Value.Split(sep);
                                        double windSpeed;
                                        Double.TryParse(windParts[0], out windSpeed);

                                        wp.WindVector.Speed = windSpeed;

                                        if (windParts.Length == 3)
                                        {

                                            // A direction is set only when the value has exactly
                                            // three parts. The third part must match a
                                            // WindDirections name, or Enum.Parse throws and the
                                            // report is returned as null.
                                            wp.WindVector.Direction = (WindDirections)Enum.Parse(typeof(WindDirections), windParts[2]);
                                        }

                                        xmlR.MoveToAttribute("observationtime");

                                        // The separator array is reused, so it is switched to ':'
                                        // for the time and then to '-' for the date.
                                        sep[0] = ':';

                                        // The observation time is read as hour:minute:second, so
                                        // "14:05:30" gives 14, 5 and 30. Fewer than three parts
                                        // throws and nulls the report.
                                        string[] timeParts = xmlR.Value.Split(sep);
                                        int hour;
                                        Int32.TryParse(timeParts[0], out hour);
                                        int minute;
                                        Int32.TryParse(timeParts[1], out minute);
                                        int second;
                                        Int32.TryParse(timeParts[2], out second);


                                        xmlR.MoveToAttribute("date");
                                        sep[0] = '-';
                                        string[] dateParts = xmlR.Value.Split(sep);
                                        int year;
                                        Int32.TryParse(dateParts[0], out year);
                                        int month;
                                        Int32.TryParse(dateParts[1], out month);
                                        int day;
                                        Int32.TryParse(dateParts[2], out day);

                                        // The observation time is joined with the separate date
                                        // attribute to form the point's timestamp.
                                        wp.Time = new DateTime(year, month, day, hour, minute, second);

                                        // set weather object to wetaher results
                                        wr.LatestWeather = wp;
                                    }
                                }
                            }
                            // set high and low temps for latest weather
                            wr.LatestWeather.HighTemperature = wr.Forecast[0].HighTemperature;
                            // The latest conditions take their high and low from the first
                            // forecast entry in document order. This happens before any
                            // conversion, so both are converted together below.
                            wr.LatestWeather.LowTemperature = wr.Forecast[0].LowTemperature;

                            // save location
                            wr.Location = location;

                            // save units
                            wr.UnitsSystem = us;



                            // weather service returns data in fahrenheit
                            if (UnitsSystems.Metric == us)
                            {

                                // For non-metric units the values stay in Fahrenheit, as they were
                                // read.
                                wr = ConvertToCelsius(wr);
                            }
                        }
                    }
                }
                if (wrGetURL != null)
                {
                    wrGetURL.Abort();
                    wrGetURL = null;
                }
			}
			catch
			{
				//return null object
				wr=null;
			}
			return wr;
		}

		#endregion public methods

		#region private utility
		/// <summary>
		/// Converts the report in place with C = (5/9)*(F-32) and returns the same object; for
		/// example, 77 °F becomes (5/9)*45 = 25 °C. The changed fields are the current temperature,
		/// its high and low, and every forecast's high and low. It must run only once per report,
		/// because a second run would convert Celsius values again.
		/// </summary>
		private WeatherReport ConvertToCelsius(WeatherReport wr)
		{
			wr.LatestWeather.Temperature=(5.0/9.0)*(wr.LatestWeather.Temperature-32.0);
			wr.LatestWeather.HighTemperature=(5.0/9.0)*(wr.LatestWeather.HighTemperature-32.0);
			wr.LatestWeather.LowTemperature=(5.0/9.0)*(wr.LatestWeather.LowTemperature-32.0);
			foreach(WeatherRange range in wr.Forecast)
			{
				range.HighTemperature=(5.0/9.0)*(range.HighTemperature-32.0);
				range.LowTemperature=(5.0/9.0)*(range.LowTemperature-32.0);
			}
			return wr;
		}
		#endregion private utility
	}
}

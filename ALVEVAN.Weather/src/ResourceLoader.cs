/*
 * Loads the embedded city-mapping XML on first request and caches it in a public static field, so
 * later calls return that same document.
 */
using System.Reflection;
using System.Xml;

namespace ALVEVAN.Weather
{
    public static class ResourceLoader
    {
        public static XmlDocument cityMapping = null;

        public static XmlDocument GetCityMapping()
        {
            if (cityMapping == null)
            {
                var xmlStream = Assembly.GetExecutingAssembly()
                      .GetManifestResourceStream("ALVEVAN.Weather.Data.CityMapping.xml");
                XmlDocument xml = new XmlDocument();
                // With no resolver, external DTDs or entities referenced by the XML are not
                // fetched during load.
                xml.XmlResolver = null;
                xml.Load(xmlStream);
                cityMapping = xml;
            }
            return cityMapping;
        }


    }
}

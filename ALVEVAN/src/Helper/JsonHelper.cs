/*
 * Converts objects to JSON text and back through Newtonsoft.Json.
 */
using Newtonsoft.Json;

namespace ALVEVAN.Helper
{
    public static class JsonHelper
    {
        public static string ConvertJsonToStr(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        public static T ConvertStrToJson<T>(string str)
        {
            return JsonConvert.DeserializeObject<T>(str);
        }
    }
}

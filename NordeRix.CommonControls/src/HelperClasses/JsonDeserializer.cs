using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace NordeRix.CommonControls.HelperClasses
{
    public class JsonDeserializer<T>
    {
        public static T DeserializeJsonFromUrl(string url)
        {
            using (WebClient webClient = new WebClient())
            {
                // Download the JSON string from the URL
                var data = webClient.DownloadData(url);
                // Bytes are always decoded as UTF-8, whatever charset the server reports.
                var jsonString = System.Text.Encoding.UTF8.GetString(data);

                // Deserialize the JSON string into an object of type T
                try
                {
                    // Only parsing is guarded: download errors propagate, while malformed JSON
                    // yields default(T).
                    return JsonConvert.DeserializeObject<T>(jsonString);
                }
                catch (System.Exception)
                {
                    return default;
                }
            }
        }

        public static List<T> DeserializeJsonFromPathList(string path)
        {
            // Unlike the URL and text variants, missing files or invalid JSON throw to the caller.
            return JsonConvert.DeserializeObject<List<T>>(File.ReadAllText(path));
        }
        public static T DeserializeJsonFromPath(string path)
        {
            return JsonConvert.DeserializeObject<T>(File.ReadAllText(path));
        }

        public static T DeserializeJson(string json)
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(json);
            }
            catch
            {
                return default;
            }
        }

        public static string Serialize(object value)
        {
            try
            {
                // A serialization failure returns null instead of throwing.
                return JsonConvert.SerializeObject(value);
            }
            catch
            {
                return default;
            }
        }
    }
}

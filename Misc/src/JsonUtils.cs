using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Misc
{
    public class JsonUtils
    {
        /// <summary>
        /// Deserializes a json object into a nested dictionary. 
        /// </summary>
        /// <param name="jo">The json object to be deserialized.</param>
        public static Dictionary<String, Object> deserializeToDictionary(String jo)
        {
            // Nested objects and arrays come back as JObject and JArray values, which the loop
            // converts.
            Dictionary<String, Object> values = JsonConvert.DeserializeObject<Dictionary<String, Object>>(jo);
            Dictionary<String, Object> valuesOut = new Dictionary<string, object>();
            foreach (KeyValuePair<string, Object> kvp in values)
            {
                // Keys whose value is JSON null are dropped from the result, unlike in
                // deserializeToList, which keeps null elements.
                if (kvp.Value != null)
                {
                    // Nested values are turned back into text and parsed again, so deep input
                    // costs one parse per level.
                    if (kvp.Value.GetType().FullName.Contains("Newtonsoft.Json.Linq.JObject"))
                        valuesOut.Add(kvp.Key, deserializeToDictionary(kvp.Value.ToString()));
                    else if (kvp.Value.GetType().FullName.Contains("Newtonsoft.Json.Linq.JArray"))
                        valuesOut.Add(kvp.Key, deserializeToList(kvp.Value.ToString()));
                    else valuesOut.Add(kvp.Key, kvp.Value);
                }
            }
            return valuesOut;
        }

        /// <summary>
        /// Deserializes a json array into a nested list. 
        /// </summary>
        /// <param name="array">The json array to be deserialized.</param>
        public static List<Object> deserializeToList(String array)
        {
            // Input must be a JSON array; null entries are kept so element positions and count
            // match the source.
            List<Object> values = JsonConvert.DeserializeObject<List<Object>>(array);
            List<Object> valuesOut = new List<Object>();
            foreach (Object value in values)
            {
                if (value == null)
                    valuesOut.Add(null);
                else if (value.GetType().FullName.Contains("Newtonsoft.Json.Linq.JObject"))
                    valuesOut.Add(deserializeToDictionary(value.ToString()));
                else if (value.GetType().FullName.Contains("Newtonsoft.Json.Linq.JArray"))
                    valuesOut.Add(deserializeToList(value.ToString()));
                else valuesOut.Add(value);
            }
            return valuesOut;
        }

        /// <summary>
        /// Escapes text for use inside a JSON string literal, without the quotes. Null stays null.
        /// </summary>
        public static string EscapeJson(string value)
        {
            if (value == null)
            {
                return null;
            }
            var quoted = JsonConvert.ToString(value);
            return quoted.Substring(1, quoted.Length - 2);
        }
    }
}

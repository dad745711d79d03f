/*
 * Turns a JSON message into a media type, a bounding rectangle and a list of source strings, all
 * filled once in the constructor.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ReadiumBridge.Models;
using System;
using System.Collections.Generic;
using System.IO;

namespace ReadiumBridge
{
    public class EmbeddedMediaEventArgParser {
        public EmbeddedMediaType MediaType { get; private set; }
        public ClientRect Position { get; private set; }
        public List<String> Sources { get; private set; }

        public EmbeddedMediaEventArgParser(String json)
        {
            var jsonValue = new JsonSerializer().Deserialize(new JsonTextReader(new StringReader(json))) as JContainer;
            // The type name is matched against EmbeddedMediaType without regard to case, so
            // "video" and "Video" give the same value; a name that is not in the enum makes
            // Enum.Parse throw.
            MediaType = (EmbeddedMediaType)Enum.Parse(typeof(EmbeddedMediaType), jsonValue["type"].ToString(), true);
            var rect = jsonValue["rect"];
            Position = new ClientRect {
                top = rect["top"].Value<Double>(),
                left = rect["left"].Value<Double>(),
                width = rect["width"].Value<Double>(),
                height = rect["height"].Value<Double>()
            };
            Sources = new List<string>();
            var sources = jsonValue["sources"];
            // The foreach casts each JToken in the sources array to a string.
            foreach (String source in sources) {
                Sources.Add(source);
            }
        }
    }
}

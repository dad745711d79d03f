/*
 * Holds only the href; the inherited EventType and EventLocation keep their defaults.
 */
using ReadiumBridge.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ReadiumBridge
{
    public class ExternalLinkEventArgs : ReadiumEventArgs
    {
        public string Href { get; internal set; }

        public ExternalLinkEventArgs(string href)
        {
            this.Href = href;
        }
    }
}

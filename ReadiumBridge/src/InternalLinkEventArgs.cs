/*
 * Wraps an idref and an element CFI into the CfiLocation that JumpToLocation exposes; the
 * inherited EventType and EventLocation are left unset.
 */
using ReadiumBridge.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ReadiumBridge
{
    public class InternalLinkEventArgs : ReadiumEventArgs
    {
        public CfiLocation JumpToLocation { get; internal set; }

        public InternalLinkEventArgs(string idref, string elementCfi)
        {
            JumpToLocation = new CfiLocation { idref = idref, contentCFI = elementCfi };
        }
    }
}

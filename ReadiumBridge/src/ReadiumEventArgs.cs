/*
 * Base for the bridge's event arguments: an event type and a CFI location that only subclasses can
 * set.
 */
using System;
using ReadiumBridge.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ReadiumBridge {
    public class ReadiumEventArgs : EventArgs {
        public ReadiumEventType EventType { get; protected set; }
        
        public CfiLocation EventLocation { get; protected set; }
    }
}

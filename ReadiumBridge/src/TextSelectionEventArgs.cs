/*
 * Carries a text selection event: start and end points relative to the iframe, highlight data, and
 * an event type chosen from a phase string; EventLocation is not assigned here.
 */
using System;
using ReadiumBridge.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ReadiumBridge
{
    public class TextSelectionEventArgs : ReadiumEventArgs
    {

        public int StartXRelativeToIframe { get; internal set; }

        public int StartYRelativeToIframe { get; internal set; }

        public int EndXRelativeToIframe { get; internal set; }

        public int EndYRelativeToIframe { get; internal set; }

        public HighlightInfo HighlightInfo { get; internal set; }

        public TextSelectionEventArgs(string type, int startXRelativeToIframe, int startYRelativeToIframe, int endXRelativeToIframe, int endYRelativeToIframe, HighlightInfo highlightInfo)
        {
            this.StartXRelativeToIframe = startXRelativeToIframe;
            this.StartYRelativeToIframe = startYRelativeToIframe;
            this.EndXRelativeToIframe = endXRelativeToIframe;
            this.EndYRelativeToIframe = endYRelativeToIframe;
           
            // The phase string is compared exactly and with case: "end", "start" and "editEnd" map
            // to their event types, anything else (for example "End") gives UnknownEvent, and a
            // null type throws.
            if (type.Equals("end"))
            {
                EventType = ReadiumEventType.EndEvent;
            }
            else if (type.Equals("start"))
            {
                EventType = ReadiumEventType.StartEvent;
            }
            else if (type.Equals("editEnd"))
            {
                EventType = ReadiumEventType.EditEnd;
            }
            else
            {
                EventType = ReadiumEventType.UnknownEvent;
            }
            HighlightInfo = highlightInfo;
        }

    }
 
}

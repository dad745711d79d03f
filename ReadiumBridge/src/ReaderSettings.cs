/*
 * Defines enumerations shared across the bridge for event kinds, page transitions, scrolling,
 * spreads and embedded media. It also holds the keys for bindable JavaScript objects and a small
 * struct for highlight identity.
 */
using System;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;


namespace ReadiumBridge
{
    public enum ReadiumEventType
    {
        Click,
        Tap,
        RightClick,
        HoverIn,
        HoverOut,
        EditEnd,
        StartEvent,
        EndEvent,
        UnknownEvent

    }

    public enum PageTransitionType
    {
        /// <summary>
        /// Disabled is set to -1 so that Fade starts at 0 and Slide, Swoosh and Butterfly follow as
        /// 1, 2 and 3.
        /// </summary>
        Disabled = -1,
        Fade = 0,
        Slide,
        Swoosh,
        Butterfly
    }
    
    public enum ScrollType
    {
        Auto,
        ScrollDoc,
        ScrollContinuous
    }

    public enum SyntheticSpreadType
    {
        Auto,
        Single,
        Double
    }

    public enum EmbeddedMediaType
    {
        Audio,
        Video
    }
    
    /// <summary>
    /// These are the keys of BindableJavascriptObjectFactory's map; Readium looks up
    /// ReadiumCallbacks for itself.
    /// </summary>
    public enum ReadiumBindableType
    {
        ReadiumCallbacks,
        AnnotationsCallbacks,
        ReaderCallbacks
    }

    public struct HighlightMinimalInfo
    {
        public string cfi;
        public string id;
        public string type;
    }
}

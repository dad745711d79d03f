using ReadiumBridge.Internals;

namespace ReadiumBridge.Models
{
    /// <summary>
    /// Underscored names are kept as JSON keys. isFixedLayout and isReflowable are separate fields,
    /// so nothing here keeps them opposite.
    /// </summary>
    public class Package
    {
        public string rootUrl;
        public string rootUrlMO;

        public string rendition_viewport;

        public string rendition_flow;
        public string rendition_layout;
        public string rendition_spread;
        public string rendition_orientation;

        /// <summary>
        /// rendition:layout = 'pre-paginated' evaluates to true
        /// </summary>
        public bool isFixedLayout;

        /// <summary>
        /// rendition:layout = 'reflowable' evaluates to true
        /// </summary> 
        public bool isReflowable;
    }
}

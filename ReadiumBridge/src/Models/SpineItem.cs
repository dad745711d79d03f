/*
 * Spine entry record holding href, index, rendition settings and layout flags, serializable
 * through Model.
 */
namespace ReadiumBridge.Models
{
    public class SpineItem : Model
    {
        public string href;
        public string idref;
        public int index;
        public string linear;
        /// <summary>
        /// Newtonsoft.Json uses public field names as JSON property names by default, so renaming
        /// any of these fields changes the JSON produced and read.
        /// </summary>
        public string media_overlay_id;
        public string media_type;
        public string page_spread;

        public string rendition_flow;
        public string rendition_layout;
        public string rendition_orientation;
        public string rendition_spread;
        public string rendition_viewport;
        
        public bool isCenterPage;
        public bool isFixedLayout;
        public bool isFlowScrolledContinuous;
        public bool isFlowScrolledDoc;
        public bool isLeftPage;
        public bool isReflowable;
        public bool isRenditionSpreadAllowed;
        public bool isRightPage;
    }
}

namespace ReadiumBridge.Models
{
    /// <summary>
    /// Not a Model, so it has no ToJson helpers. Its field names, including the upper-case CFI, are
    /// used as JSON keys exactly as written.
    /// </summary>
    public class HighlightInfo
    {
        /// <summary>
        /// Id that is part of DOM element id
        /// </summary>
        public string id;
        ///<summary>
        ///type: select, underline
        /// </summary>
        public string type;

        /// <summary>
        /// id of spine item ref
        /// </summary>
        public string idref;

        /// <summary>
        /// Cononical fragent indentifier
        /// </summary>
        public string CFI;

        /// <summary>
        /// list of bouding rectangles used for highlight
        /// </summary>
        public ClientRect[] rectangleArray;

        /// <summary>
        /// will contain text that was selected by user if type is selection
        /// </summary>
        public string selectedText;
    }
}

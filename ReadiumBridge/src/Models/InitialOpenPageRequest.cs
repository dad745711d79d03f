namespace ReadiumBridge.Models
{
    /// <summary>
    /// spineItemPageIndex is an int, so it always serializes, as 0 when unset, while unset strings
    /// serialize as null.
    /// </summary>
    public class InitialOpenPageRequest : Model
    {
        /// <summary>
        /// idref of spineItem
        /// </summary>
        public string idref;

        public int spineItemPageIndex;
        
        /// <summary>
        /// Gets or sets the cfi reference.
        /// </summary>
        /// <value>The cfi reference.</value>
        public string elementCfi;

        /// <summary>
        /// absolute URL to look for
        /// </summary>
        public string contentRefUrl;

        /// <summary>
        /// optional, will pass hint to lookup contentRefUrl items
        /// </summary>
        public string sourceFileHref;
    }
}

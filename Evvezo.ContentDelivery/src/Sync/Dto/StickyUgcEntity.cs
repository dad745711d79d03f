/*
 * A sticky note record whose text, left and top positions and HighlighGuid are fixed by the
 * constructor through private setters. Only the content markup link can be set later, and it is
 * null until then. ToString prints every value.
 */
namespace Evvezo.ContentDelivery.Sync.Dto
{
    using Evvezo.DataAccess.BookReader;

    public class StickyUgcEntity : IUgcEntity
    {
        private string _text;

        private string _leftPosition;

        private string _topPosition;

        private string _highlighGuid;

        public ContentMarkupDAO ContentMarkup { get; set; }

        public string Text
        {
            get { return _text; }

            private set { _text = value; }
        }

        public string LeftPosition
        {
            get { return _leftPosition; }

            private set { _leftPosition = value; }
        }

        public string TopPosition
        {
            get { return _topPosition; }

            private set { _topPosition = value; }
        }
        
        public string HighlighGuid
        {
            get { return _highlighGuid; }

            private set { _highlighGuid = value; }
        }

        /// <summary>
        /// The positions are kept as strings exactly as they are passed in; nothing is parsed or
        /// checked, so null or empty values are stored unchanged.
        /// </summary>
        public StickyUgcEntity(string text, string leftPos, string topPos, string highlightGuid)
        {
            Text = text;
            LeftPosition = leftPos;
            TopPosition = topPos;
            HighlighGuid = highlightGuid;
        }

        /// <summary>
        /// The labels use the constructor's argument names (leftPos, topPos, highlightGuid) rather
        /// than the property names, and null values print as empty text.
        /// </summary>
        public override string ToString()
        {
            return "StickyUgcEntity [contentMarkup=" + ContentMarkup + ", text=" + Text + ", leftPos=" + LeftPosition + ", topPos=" + TopPosition + ", highlightGuid=" + HighlighGuid + "]";
        }
    }
}

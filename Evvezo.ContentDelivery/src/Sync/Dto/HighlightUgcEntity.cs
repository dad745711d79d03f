/*
 * A highlight record whose text, start and end positions and highlight kind are set once by the
 * constructor through private setters. The content markup link is the only value that can be set
 * afterwards, and it stays null until it is assigned. ToString prints all five values.
 */
namespace Evvezo.ContentDelivery.Sync.Dto
{
    using Evvezo.DataAccess.BookReader;

    public class HighlightUgcEntity : IUgcEntity
    {
        private string _startPosition;

        private string _text;

        private string _endPosition;

        private DataViewModel.HighlightType _highlightType;

        public ContentMarkupDAO ContentMarkup { get; set; }

        public string StartPosition
        {
            get { return _startPosition; }

            private set { _startPosition = value; }
        }

        public string EndPosition
        {
            get { return _endPosition; }
            
            private set { _endPosition = value; }
        }

        public string Text
        {
            get { return _text; }

            private set { _text = value; }
        }

        public DataViewModel.HighlightType HighlightType
        {
            get { return _highlightType; }

            private set { _highlightType = value; }
        }

        /// <summary>
        /// The parameters share their names with the private fields and hide them inside the body,
        /// so each assignment reads the parameter and stores it through the private setter.
        /// </summary>
        public HighlightUgcEntity(
            string text,
            string _startPosition,
            string _endPosition,
            DataViewModel.HighlightType _highlightType)
        {
            Text = text;
            StartPosition = _startPosition;
            EndPosition = _endPosition;
            HighlightType = _highlightType;
        }

        /// <summary>
        /// The label reads SyncInnerHighlightDto rather than the class name, and null values print
        /// as empty text.
        /// </summary>
        public override string ToString()
        {
            return "SyncInnerHighlightDto [contentMarkup=" + ContentMarkup + ", startPosition=" + StartPosition + ", endPosition=" + EndPosition + ", highlightType=" + HighlightType + ", text=" + Text + "]";
        }
    }
}

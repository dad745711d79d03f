namespace DataViewModel.Model
{
    /// <summary>
    /// A highlight as the journal lists it, with the sticky note linked to it when there is one.
    /// </summary>
    public class Highlight : ViewModelBase
    {
        public int Id { get; set; }
        public string HighlightGUID { get; set; }
        public string StickyNoteGUID { get; set; }
        public int PageIndex { get; set; }
        public int ContentOrder { get; set; }
        public HighlightType HighlightType { get; set; }
        public string HighlightText { get; set; }
        public string StickyNoteText { get; set; }
    }
}

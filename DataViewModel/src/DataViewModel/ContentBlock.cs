namespace DataViewModel
{
    /// <summary>
    /// A block of the older journal page: the page it belongs to and that page's label.
    /// </summary>
    public class ContentBlock : ViewModelBase
    {
        public int PageIndex { get; set; }
        public string PageLabel { get; set; }
    }
}

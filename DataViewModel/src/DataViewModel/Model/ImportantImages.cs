namespace DataViewModel.Model
{
    /// <summary>
    /// An image of a page that the reader marked as important, as the journal lists it.
    /// </summary>
    public class ImportantImages : ViewModelBase
    {
        public int AnnotationId { get; set; }
        public int PageIndex { get; set; }
        public string FilePath { get; set; }
    }
}

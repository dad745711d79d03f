namespace DataViewModel.Model
{
    /// <summary>
    /// One search hit as the result lists show it: the book and one-based page it was found on,
    /// with the chapter title, page label and title that SearchResultEnhancer fills from the
    /// database.
    /// </summary>
    public class SearchResult : ViewModelBase
    {
        private string _productId;
        private string _bookName;
        private BookModel _book;
        private int _pageNumber;
        private string _pageLabel;
        private string _searchResultTitle;
        private ChapterModel _chapter = new ChapterModel();
        private bool _wasVisited;

        public string ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value); }
        }

        public string BookName
        {
            get { return _bookName; }
            set { SetProperty(ref _bookName, value); }
        }

        public BookModel Book
        {
            get { return _book; }
            set { SetProperty(ref _book, value); }
        }

        /// <summary>
        /// One-based, as the engine reports it; the reader's page index is one less.
        /// </summary>
        public int PageNumber
        {
            get { return _pageNumber; }
            set { SetProperty(ref _pageNumber, value); }
        }

        public string PageLabel
        {
            get { return _pageLabel; }
            set { SetProperty(ref _pageLabel, value); }
        }

        public string SearchResultTitle
        {
            get { return _searchResultTitle; }
            set { SetProperty(ref _searchResultTitle, value); }
        }

        public ChapterModel Chapter
        {
            get { return _chapter; }
            set { SetProperty(ref _chapter, value); }
        }

        public bool WasVisited
        {
            get { return _wasVisited; }
            set { SetProperty(ref _wasVisited, value); }
        }
    }
}

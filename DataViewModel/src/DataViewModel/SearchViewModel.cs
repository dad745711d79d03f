using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using DataViewModel.Model;
using Evvezo.Content.ViewModel;
using Misc;
using NativeReader;
using SearchResult = DataViewModel.Model.SearchResult;

namespace DataViewModel
{
    /// <summary>
    /// Faceted search over the shelf: what to search within (a book, a course, a term or all the
    /// books), which kinds of book, and which kinds of hit to keep. The native search engine finds
    /// the pages; each hit then gets its chapter title and page label from the database.
    /// </summary>
    public class SearchViewModel : ViewModelBase
    {
        private const string WithinBook = "Book";
        private const string WithinCourse = "Course";
        private const string WithinTerm = "Term";
        private const string WithinAllMyStuff = "All My Stuff";

        /// <summary>
        /// Index of "None" among the highlight and note types: hits in highlights and notes are
        /// left out, and the colour choice does not apply.
        /// </summary>
        private const int NoHighlightsAndNotesIndex = 1;

        private const int LimitedResultsCount = 5;

        public static readonly SearchViewModel Instance = new SearchViewModel();

        private SearchResultEnhancer _searchResultEnhancer;
        private string _query = string.Empty;
        private bool _moreOptions;
        private SearchResultCollection _searchResults = new SearchResultCollection();

        private SearchViewModel()
        {
            InitialFilterType = WithinBook;
            LimitedSearchResults = new ObservableCollection<SearchResult>();

            SearchWithinSearchOption = NewOption(
                NewValue(WithinBook, 0), NewValue(WithinCourse, 1), NewValue(WithinTerm, 2), NewValue(WithinAllMyStuff, 3));
            SearchWithin2SearchOption = NewOption();
            DocumentTypeSearchOption = NewOption(
                NewValue("Textbooks", (int)BookKind.Book), NewValue("Imported", (int)BookKind.UserPDF));
            MediaTypeSeachOption = NewOption(NewValue("Text", (int)SearchResultType.Normal));
            HighlightAndNoteTypesSearchOption = NewOption(NewValue("Highlights and Notes", 0), NewValue("None", 0));
            HighlightAndNoteSubTypesSearchOption = NewOption(
                new[] { NewValue("All Highlights and Notes", 0) }
                .Concat(HighlightColorModel.HighlightColors.Select(c => NewValue(c.HighlightType + " Highlights and Notes", (int)c.HighlightType)))
                .ToArray());

            // Every kind of book and hit is searched until the reader narrows it.
            ClearSelection(SearchWithinSearchOption, 0);
            DocumentTypeSearchOption.SearchOptionValues.ForEach(v => v.IsChecked = true);
            MediaTypeSeachOption.SearchOptionValues.ForEach(v => v.IsChecked = true);
            ClearSelection(HighlightAndNoteTypesSearchOption, 0);
            ClearSelection(HighlightAndNoteSubTypesSearchOption, 0);
        }

        #region Properties

        public string Query
        {
            get { return _query; }
            set { SetProperty(ref _query, value); }
        }

        /// <summary>
        /// The terms the reader highlights in the page it opens from a search.
        /// </summary>
        public string[] CurrentSearchTerm { get; set; }

        /// <summary>
        /// Text of the "search within" choice a new search starts from.
        /// </summary>
        public string InitialFilterType { get; set; }

        public bool MoreOptions
        {
            get { return _moreOptions; }
            set { SetProperty(ref _moreOptions, value); }
        }

        /// <summary>
        /// How many hits are added to SearchResults at a time; 0 adds them all at once.
        /// </summary>
        public int PageSize { get; set; }

        public SearchResultCollection SearchResults
        {
            get { return _searchResults; }
            private set { SetProperty(ref _searchResults, value); }
        }

        /// <summary>
        /// The first few hits, for the quick search popup.
        /// </summary>
        public ObservableCollection<SearchResult> LimitedSearchResults { get; private set; }

        public SearchOptionViewModel SearchWithinSearchOption { get; private set; }
        public SearchOptionViewModel SearchWithin2SearchOption { get; private set; }
        public SearchOptionViewModel DocumentTypeSearchOption { get; private set; }
        public SearchOptionViewModel MediaTypeSeachOption { get; private set; }
        public SearchOptionViewModel HighlightAndNoteTypesSearchOption { get; private set; }
        public SearchOptionViewModel HighlightAndNoteSubTypesSearchOption { get; private set; }

        public SearchOptionValueViewModel SelectedWithinValue
        {
            get { return GetSelected(SearchWithinSearchOption); }
        }

        public SearchOptionValueViewModel SelectedWithin2Value
        {
            get { return GetSelected(SearchWithin2SearchOption); }
        }

        public SearchOptionValueViewModel SelectedHighlightTypeValue
        {
            get { return GetSelected(HighlightAndNoteTypesSearchOption); }
        }

        public SearchOptionValueViewModel SelectedHighlightSubTypeValue
        {
            get { return GetSelected(HighlightAndNoteSubTypesSearchOption); }
        }

        #endregion

        #region Options

        /// <summary>
        /// Checks the choice at index and unchecks the others; -1 unchecks them all.
        /// </summary>
        public void ClearSelection(SearchOptionViewModel searchOption, int index)
        {
            for (int i = 0; i < searchOption.SearchOptionValues.Count; i++)
            {
                searchOption.SearchOptionValues[i].IsChecked = i == index;
            }
        }

        /// <summary>
        /// The "search within" choice changed: the second list now offers its books, courses or
        /// terms, and listeners to the search options are told.
        /// </summary>
        public void SetSearchWithinOptions()
        {
            UpdateSearchWithin2Values();
            OnOptionsModified();
        }

        public void SetSearchWithin2Options()
        {
            OnPropertyChanged("SelectedWithin2Value");
            OnOptionsModified();
        }

        public void SetHighlightOptions()
        {
            HighlightAndNoteSubTypesSearchOption.IsEnabled = HighlightAndNoteTypesSearchOption.SearchOptionValues.FindIndex(v => v.IsChecked) != NoHighlightsAndNotesIndex;
            OnPropertyChanged("SelectedHighlightTypeValue");
            OnPropertyChanged("SelectedHighlightSubTypeValue");
        }

        public void SetMediaTypeOptions()
        {
            OnPropertyChanged("MediaTypeSeachOption");
        }

        public void SetDocumentTypeOptions()
        {
            OnPropertyChanged("DocumentTypeSearchOption");
        }

        public void ReloadMediaTypeUI()
        {
            OnPropertyChanged("MediaTypeSeachOption");
        }

        /// <summary>
        /// Brings the option lists up to date with the shelf and with each other before the view
        /// binds them again.
        /// </summary>
        public void RefreshUIElements()
        {
            UpdateSearchWithin2Values();
            var withinAll = SelectedWithinValue != null && SelectedWithinValue.Text == WithinAllMyStuff;
            SearchWithin2SearchOption.IsVisible = !withinAll;
            SearchWithin2SearchOption.IsEnabled = !withinAll;
            SetHighlightOptions();
            OnPropertyChanged("SelectedWithinValue");
            OnPropertyChanged("SelectedWithin2Value");
        }

        /// <summary>
        /// Name of a choice, the same for the same book, course or term however often the list is
        /// rebuilt.
        /// </summary>
        public string GetOptionNameFor(FSKey key, int value, string text)
        {
            return string.Format("{0}{1}_{2}", text, key, value);
        }

        private void UpdateSearchWithin2Values()
        {
            var selectedName = SelectedWithin2Value != null && SelectedWithin2Value.IsChecked ? SelectedWithin2Value.Name : null;
            var within = SelectedWithinValue != null ? SelectedWithinValue.Text : WithinBook;
            var appData = AppDataViewModel.Instance;
            var heading = AppResources.AppResourceManager.Instance.GetLocalizedString("FSSearchWithin2");

            IEnumerable<SearchOptionValueViewModel> values;
            switch (within)
            {
                case WithinCourse:
                    values = appData.Terms.SelectMany(t => t.Courses).Where(c => c.UniqueId > 0)
                        .Select(c => NewValue(c.Title, c.UniqueId, GetOptionNameFor(FSKey.FSKeyCourseTitle, c.UniqueId, heading)));
                    break;
                case WithinTerm:
                    values = appData.Terms.Select(t => NewValue(t.Title, t.UniqueId, GetOptionNameFor(FSKey.FSKeyTermTitle, t.UniqueId, heading)));
                    break;
                case WithinAllMyStuff:
                    values = Enumerable.Empty<SearchOptionValueViewModel>();
                    break;
                default:
                    values = ActiveBooks(appData.Books).OrderBy(b => b.Title)
                        .Select(b => NewValue(b.Title, b.UniqueId, GetOptionNameFor(FSKey.FSKeyBookTitle, b.UniqueId, heading)));
                    break;
            }

            SearchWithin2SearchOption.SearchOptionValues = values.ToList();
            var index = SearchWithin2SearchOption.SearchOptionValues.FindIndex(v => v.Name == selectedName);
            ClearSelection(SearchWithin2SearchOption, index >= 0 ? index : 0);
            OnPropertyChanged("SearchWithin2SearchOption");
        }

        private void OnOptionsModified()
        {
            SearchEngineRT.getInstance().getGlobalOptions().triggerOptionsModifiedEvent();
        }

        #endregion

        #region Search

        /// <summary>
        /// Cancels a search still filling the lists and empties them and the query.
        /// </summary>
        public void ResetSearch()
        {
            SearchResults.CancellationTokenSource.Cancel();
            SearchResults = new SearchResultCollection();
            LimitedSearchResults.Clear();
            Query = string.Empty;
        }

        /// <summary>
        /// Searches the chosen books for Query and fills SearchResults and LimitedSearchResults.
        /// </summary>
        public async Task Search()
        {
            var results = SearchResults;
            var cancellationToken = results.CancellationTokenSource.Token;
            if (string.IsNullOrWhiteSpace(Query))
            {
                return;
            }

            var hits = await Find(Query, GetBooksToSearch(), KeepHit);
            results.TotalItems = hits.Count;

            var batchSize = PageSize > 0 ? PageSize : Math.Max(hits.Count, 1);
            for (int start = 0; start < hits.Count; start += batchSize)
            {
                var batch = hits.Skip(start).Take(batchSize).ToList();
                await Task.Run(() => batch.ForEach(UpdateWithDbInfo));
                if (cancellationToken.IsCancellationRequested)
                {
                    return;
                }
                foreach (var hit in batch)
                {
                    results.Add(hit);
                    if (LimitedSearchResults.Count < LimitedResultsCount)
                    {
                        LimitedSearchResults.Add(hit);
                    }
                }
            }
        }

        /// <summary>
        /// Searches one book for a smart link's search text, whatever the search options are.
        /// </summary>
        public async Task<SearchResultCollection> SmartSearch(int bookId, string searchLink)
        {
            var results = new SearchResultCollection();
            var book = AppDataViewModel.Instance.Books.FirstOrDefault(b => b.UniqueId == bookId);
            if (book == null || string.IsNullOrWhiteSpace(searchLink))
            {
                return results;
            }

            var hits = await Find(searchLink, new List<BookModel> { book }, hit => true);
            await Task.Run(() => hits.ForEach(UpdateWithDbInfo));
            results.TotalItems = hits.Count;
            foreach (var hit in hits)
            {
                results.Add(hit);
            }
            return results;
        }

        /// <summary>
        /// The downloaded books the "search within" choices stand for, of the checked kinds.
        /// </summary>
        private List<BookModel> GetBooksToSearch()
        {
            var appData = AppDataViewModel.Instance;
            var within = SelectedWithinValue != null ? SelectedWithinValue.Text : WithinBook;
            var within2 = SelectedWithin2Value;

            IEnumerable<BookModel> books;
            switch (within)
            {
                case WithinCourse:
                    books = appData.Terms.SelectMany(t => t.Courses).Where(c => within2 != null && c.UniqueId == within2.Value).SelectMany(c => c.Books);
                    break;
                case WithinTerm:
                    books = appData.Terms.Where(t => within2 != null && t.UniqueId == within2.Value).SelectMany(t => t.Courses).SelectMany(c => c.Books);
                    break;
                case WithinAllMyStuff:
                    books = appData.Books;
                    break;
                default:
                    books = appData.Books.Where(b => within2 != null && b.UniqueId == within2.Value);
                    break;
            }

            // Any kind other than a book counts as imported.
            var checkedKinds = DocumentTypeSearchOption.SearchOptionValues.Where(v => v.IsChecked).Select(v => v.Value).ToList();
            return ActiveBooks(books)
                .Where(b => checkedKinds.Contains(b.Kind == BookKind.Book ? (int)BookKind.Book : (int)BookKind.UserPDF))
                .GroupBy(b => b.ProductId).Select(g => g.First())
                .ToList();
        }

        /// <summary>
        /// Text hits need the "Text" media type; hits in highlights and notes need highlights and
        /// notes chosen, and the chosen colour when there is one.
        /// </summary>
        private bool KeepHit(NativeReader.SearchResult hit)
        {
            var highlightType = hit.getHighlightOrStickyNoteType();
            if (highlightType == 0)
            {
                return MediaTypeSeachOption.SearchOptionValues.Any(v => v.IsChecked && v.Value == (int)SearchResultType.Normal);
            }
            if (HighlightAndNoteTypesSearchOption.SearchOptionValues.FindIndex(v => v.IsChecked) == NoHighlightsAndNotesIndex)
            {
                return false;
            }
            var subType = SelectedHighlightSubTypeValue;
            return subType == null || subType.Value == 0 || subType.Value == highlightType;
        }

        /// <summary>
        /// Runs the native search over the books' PDFs. The engine's hits are read while it raises
        /// them, since they last only until its next search.
        /// </summary>
        private async Task<List<SearchResult>> Find(string query, List<BookModel> books, Func<NativeReader.SearchResult, bool> keep)
        {
            var metadata = new List<BookMetadata>();
            foreach (var book in books)
            {
                var bookFolder = await WindowsStorageWrapperFactory.GetWrapper().GetBookFolderNameAsync(book.ProductId);
                metadata.Add(new BookMetadata
                {
                    m_pdfFileName = Path.Combine(bookFolder, string.Format("{0}.pdf", book.ProductId)),
                    m_productId = book.ProductId,
                    m_pageCount = -1,
                    m_name = book.OriginalTitle
                });
            }

            return await Task.Run(() =>
            {
                var hits = new List<SearchResult>();
                var engine = SearchEngineRT.getInstance();
                SearchResultProcessed onHit = (index, hit) =>
                {
                    if (!keep(hit))
                    {
                        return;
                    }
                    var book = books.FirstOrDefault(b => b.ProductId == hit.getProductId());
                    hits.Add(new SearchResult
                    {
                        ProductId = hit.getProductId(),
                        Book = book,
                        BookName = book != null ? book.Title : null,
                        PageNumber = hit.getAbsolutPageNumber()
                    });
                };

                lock (engine)
                {
                    engine.searchResultProcessed += onHit;
                    try
                    {
                        engine.search(query, metadata.ToArray());
                    }
                    finally
                    {
                        engine.searchResultProcessed -= onHit;
                    }
                }
                return hits;
            });
        }

        private void UpdateWithDbInfo(SearchResult hit)
        {
            if (_searchResultEnhancer == null)
            {
                _searchResultEnhancer = new SearchResultEnhancer();
            }
            _searchResultEnhancer.UpdateSearchResultWithDbInfo(hit);
        }

        #endregion

        private static IEnumerable<BookModel> ActiveBooks(IEnumerable<BookModel> books)
        {
            return books.Where(b => b.Status == EnumStringValue.GetStringValue(BookState.Active));
        }

        private static SearchOptionValueViewModel GetSelected(SearchOptionViewModel searchOption)
        {
            return searchOption.SearchOptionValues.FirstOrDefault(v => v.IsChecked) ?? searchOption.SearchOptionValues.FirstOrDefault();
        }

        private static SearchOptionViewModel NewOption(params SearchOptionValueViewModel[] values)
        {
            return new SearchOptionViewModel { IsEnabled = true, IsVisible = true, SearchOptionValues = values.ToList() };
        }

        private static SearchOptionValueViewModel NewValue(string text, int value, string name = null)
        {
            return new SearchOptionValueViewModel { Text = text, Value = value, Name = name ?? text, IsVisible = true, IsEnabled = true };
        }
    }
}

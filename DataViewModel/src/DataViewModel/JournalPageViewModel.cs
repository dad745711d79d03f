using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Misc;

namespace DataViewModel
{
    /// <summary>
    /// The journal of one book for one user: every page that holds notes, listed at once, then
    /// filled in batches, the batch holding the page to start from first.
    /// </summary>
    public class JournalPageViewModel : ViewModelBase
    {
        private const int PagesPerBatch = 10;

        private readonly IJournalDataProvider _journalDataProvider;
        private JournalModel _journalModel;
        private string _bookTitle;
        private bool _bookRentalExpired;

        public JournalPageViewModel(IJournalDataProvider journalDataProvider)
        {
            _journalDataProvider = journalDataProvider;
            JournalContent = new ObservableCollection<JournalPageContentViewModel>();
        }

        /// <summary>
        /// Each pair is the page already listed and the content loaded for it.
        /// </summary>
        public event Action<List<Tuple<JournalPageContentViewModel, JournalPageContentViewModel>>> JournalContentLoaded;

        public ObservableCollection<JournalPageContentViewModel> JournalContent { get; private set; }

        public string BookTitle
        {
            get { return _bookTitle; }
            set { SetProperty(ref _bookTitle, value); }
        }

        /// <summary>
        /// An expired rental shows no journal content.
        /// </summary>
        public bool BookRentalExpired
        {
            get { return _bookRentalExpired; }
            set { SetProperty(ref _bookRentalExpired, value); }
        }

        public void Initialize(JournalModel journalModel)
        {
            _journalModel = journalModel;
            JournalContent.Clear();
        }

        /// <summary>
        /// Lists the pages with content and loads them; -1 starts from the first page.
        /// </summary>
        public async Task LoadIndex(int startPageIndex)
        {
            var productId = _journalModel.ProductId;
            var userId = _journalModel.UserId;
            // Another user's shared journal holds only that user's markup.
            var isLocalUser = userId == DeviceUtils.UserId;

            JournalContent.Clear();
            if (BookRentalExpired)
            {
                return;
            }

            var productDetails = await Task.Run(() => _journalDataProvider.GetProductDetails(productId, userId, isLocalUser));
            if (productDetails == null)
            {
                return;
            }

            var pages = productDetails.PagesWithContent.Select(page => new JournalPageContentViewModel { PageIndex = page }).ToList();
            foreach (var page in pages)
            {
                JournalContent.Add(page);
            }

            var batches = pages.Select((page, index) => new { page, index })
                .GroupBy(x => x.index / PagesPerBatch, x => x.page)
                .OrderBy(batch => batch.Any(page => page.PageIndex == startPageIndex) ? 0 : 1)
                .ToList();

            foreach (var batch in batches)
            {
                var pageIndexes = new HashSet<int>(batch.Select(page => page.PageIndex));
                var loadedContent = await Task.Run(() => _journalDataProvider.GetContentForPages(productId, userId, isLocalUser, pageIndexes));

                var matchedContent = batch.Join(loadedContent, page => page.PageIndex, loaded => loaded.PageIndex, Tuple.Create).ToList();
                if (JournalContentLoaded != null)
                {
                    JournalContentLoaded(matchedContent);
                }
            }
        }
    }
}

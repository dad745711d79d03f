using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Evvezo.DataAccess;
using Evvezo.DataAccess.BookReader;
using Evvezo.DataAccess.Journal;
using Newtonsoft.Json;
using Point = System.Windows.Point;
using Misc;
using Size = System.Windows.Size;
using NativeReader;
using System.Diagnostics;

namespace DataViewModel.Model
{
    /// <summary>
    /// Per-book model built from the product id. The constructor loads the database caches:
    /// chapters, page labels and page count. Initialize opens the native PDF reader and fills in
    /// the page dimensions. Dispose releases the native book.
    /// </summary>
    public class BookInstance : IDisposable
    {
        #region Variables
        private Book _pdfBook;
        private Rect _pageRect;
        private BookMetadata _metadata;
        private int _contentId;
        private string _productId;
        private int _numberOfPages;
        private string _bookName;
        private List<EnhancedContentSectionDAOView> _chapters;
        private List<ContentPageDAO> _contentPages;
        private bool _disposed;
        Stopwatch _watch = new Stopwatch();
        #endregion
        #region CTOR
        /// <summary>
        /// Runs the database queries synchronously and throws when the product has no content id.
        /// PdfBook and PageRect stay unset until Initialize has been awaited.
        /// </summary>
        public BookInstance(string apProdId)
        {
            _productId = apProdId;
            CreateDbCaches();
        }
        #endregion
        #region Properties
        public int ContentId { get { return _contentId; } }
        public string ProductId { get { return _productId; } }
        public int NumberOfPages { get { return _numberOfPages; } }
        public string BookName { get { return _bookName; } }
        /// <summary>
        /// Gets the Id of the book or article from the database.
        /// YOU SHOULD USE PRODUCT IDS TO TALK TO THE NOOK ONLY.
        /// </summary>
        /// <value>The book identifier.</value>
        public int BookDBId { get; private set; }
        public List<EnhancedContentSectionDAOView> Chapters { get { return _chapters; } }
        public List<ContentPageDAO> ContentPages { get { return _contentPages; } }
        /// <summary>
        /// Gets the pdf book.
        /// YOU SHOULD NOT USE THIS SEMI RAW BOOK OBJECT IF YOU KNOW WHAT YOUR DOING.
        /// </summary>
        public Book PdfBook { get { return _pdfBook; } }
        public Rect PageRect { get { return _pageRect; } }
        #endregion
        #region Methods
        public async Task Initialize()
        {
            try
            {
                string pBookFolderpPath = await WindowsStorageWrapperFactory.GetWrapper().GetBookFolderNameAsync(_productId);
                // Page count and name come from the caches the constructor filled. When the
                // database had no count, the value passed here is -1.
                _metadata = new BookMetadata
                {
                    m_pdfFileName = Path.Combine(pBookFolderpPath, string.Format("{0}.pdf", _productId)),
                    m_productId = _productId,
                    m_pageCount = _numberOfPages,
                    m_name = _bookName,

                };
                string locDbPath = DeviceUtils.SushiDbLocation;
                string dev_name = DeviceUtils.DeviceName;
                _pdfBook = new NativeReader.Book(dev_name, locDbPath, _metadata);
                _watch.Start();
                // Page dimensions are cached per book in the app settings under the product id
                // followed by "NaturalPageDims". The stopwatch times whichever path is taken
                // below.
                var _pageSizeValueFromSettings = CommonSettings.Instance.GetAppDataSettingsValue(_productId + "NaturalPageDims").ToString();

                if (!string.IsNullOrWhiteSpace(_pageSizeValueFromSettings))
                {
                    _pageRect = new Rect();
                    // Reads back the JSON written in the else branch, field by field as width,
                    // height, x and y.
                    dynamic _pgRectTmp = JsonConvert.DeserializeObject(_pageSizeValueFromSettings);
                    _pageRect.width = _pgRectTmp.width;
                    _pageRect.height = _pgRectTmp.height;
                    _pageRect.x = _pgRectTmp.x;
                    _pageRect.y = _pgRectTmp.y;
                }
                else
                {
                    // Only reached when nothing is cached yet. The native reader is asked once,
                    // and its answer is stored for later opens.
                    _pageRect = _pdfBook.getNaturalPageDims();
                    CommonSettings.Instance.SetAppDataSettingsValue(_productId + "NaturalPageDims", JsonConvert.SerializeObject(_pageRect));
                }
                _watch.Stop();
                LoggerFactory.Logger.LogDebug("Book.getNaturalPageDims() took : " + _watch.ElapsedMilliseconds + "ms");
                // -1 means the database had no page count. The count is then read back from
                // _metadata after the native book has been created with it.
                if (_numberOfPages == -1)
                {
                    _numberOfPages = _metadata.m_pageCount;
                }

                // BookDBId stays 0 when there is no product id.
                if (!string.IsNullOrEmpty(_productId))
                {
                    BookDBId = CustomDataStore.Instance.GetIdByProductId(_productId);
                }
            }
            catch (Exception ex)
            {
                // Logged here and rethrown, so the awaiting caller still sees the failure.
                LoggerFactory.Logger.LogError(ex);
                throw;
            }
        }

        /// <summary>
        /// ContentPages must be loaded before the loop, because GetPageLabelForAbsPage searches it.
        /// A chapter whose page has no ContentPages entry gets a null label.
        /// </summary>
        void CreateDbCaches()
        {
            _contentId = BookReaderStore.Instance.SelectContentIdByProductId(ProductId);
            if (ContentId == -1)
            {
                throw new Exception("could not get a content id");
            }
            _chapters = CustomDataStore.Instance.LoadContentSectionDAOsForContentId(ContentId).ToList();
            _bookName = BookReaderStore.Instance.getBookNameForId(ContentId);
            _numberOfPages = CustomDataStore.Instance.GetNumberOfPages(ContentId);
            _contentPages = new List<ContentPageDAO>(CustomDataStore.Instance.GetContentPagesForBook(ContentId));
            foreach (var item in Chapters)
            {
                item.StPageLabel = GetPageLabelForAbsPage(item.FirstAbsPageForSection);
                item.LastPageLabel = GetPageLabelForAbsPage(item.LastAbsPageForSection);
            }
        }

        public void SetLastOpenedPage(int aPageNr)
        {
            // Stored as a string attribute of the content. GetLastOpenedPage reads the same key.
            CustomDataStore.Instance.SetBookAttribute("CurrentLeftPageNo", aPageNr.ToString(), ContentId);
        }

        /// <summary>
        /// Returns 0 when the attribute is missing or empty. A non-numeric stored value makes
        /// Convert.ToInt32 throw.
        /// </summary>
        public int GetLastOpenedPage()
        {
            var val = BookReaderStore.Instance.GetBookAttribute("CurrentLeftPageNo", ContentId);
            if (!string.IsNullOrEmpty(val))
            {
                return Convert.ToInt32(val);
            }
            return 0;
        }

        /// <summary>
        /// Journal image plus display data: thumbnail path, page label and original size.
        /// </summary>
        public class SavedBookImage : ImagesDAOView
        {
            public string ThumbPath { get; set; }
            public string PageLabel { get; set; }
            public string OriginalImageSize { get; set; }
        }

        /// <summary>
        /// Returns null when the journal has no image on that page with the same UniqueId.
        /// Otherwise it returns a new object holding the journal ids. ThumbPath, PageLabel and
        /// OriginalImageSize are not copied and stay null.
        /// </summary>
        public SavedBookImage IsImageImportant(SavedBookImage imgData)
        {
            var prods = JournalStore.Instance.GetImagesForPage(imgData.PageIndex, ProductId);
            if (prods == null || prods.Any() == false)
            {
                return null;
            }
            var wanted = from x in prods where x.UniqueId == imgData.UniqueId select x;
            var prod = wanted.FirstOrDefault();
            if (prod == null)
            {
                return null;
            }
            else
            {
                return new SavedBookImage
                {
                    JournalAssetMarkupId = prod.JournalAssetMarkupId,
                    JournalAssetId = prod.JournalAssetId,
                    PageIndex = prod.PageIndex,
                    FilePath = prod.FilePath,
                    EntityGUID = prod.EntityGUID,
                    UniqueId = prod.UniqueId,
                    Width = prod.Width,
                    Height = prod.Height
                };
            }
        }

        public bool MarkImageAsImportant(SavedBookImage imgData, int width, int height, bool important)
        {
            // Markup key in the form "<deviceId>-journal-<epoch seconds>".
            var unique = string.Format("{0}-journal-{1}", DeviceUtils.DeviceId, DeviceUtils.EpochTimeSec);
            var retVal = JournalStore.Instance.AddImage(
                ProductId,
                imgData.PageIndex,
                DeviceUtils.DeviceId,
                imgData.ThumbPath,
                imgData.FilePath,
                new Size(width, height),
                unique,
                imgData.UniqueId
                );

            // The store signals failure with an empty dictionary.
            if (retVal.Keys.Count == 0)
            {
                return false;
            }
            else
            {
                // A non-empty result must hold both "AssetId" and "AssetMarkupId", or the indexer
                // throws. Writing them back gives RemoveImage the ids it needs.
                imgData.JournalAssetId = retVal["AssetId"];
                imgData.JournalAssetMarkupId = retVal["AssetMarkupId"];
                return true;
            }
        }

        public void RemoveImage(SavedBookImage sbi)
        {
            JournalStore.Instance.RemoveImage(sbi.JournalAssetMarkupId, sbi.JournalAssetId);
        }

        /// <summary>
        /// Returns the chapter's first absolute page and its page count. Chapters must be sorted by
        /// FirstAbsPageForSection. Example: chapters start at 0, 10 and 25 in a 40-page book. Page
        /// 12 gives (10, 15). Page 30 falls through to the last chapter and gives (25, 15). A page
        /// before the first chapter's start also falls through to the last chapter. With one
        /// chapter, the second item is the whole page count.
        /// </summary>
        public Tuple<int, int> GetPageRangeForChapterWithPage(int pageId)
        {
            // no book only one chapter means the book itself
            // return the whole book
            if (Chapters.Count == 0)
            {
                return null;
            }
            // only one page means that this is a pdf
            // return the whole book
            else if (Chapters.Count == 1)
            {
                return new Tuple<int, int>(Chapters[0].FirstAbsPageForSection, _numberOfPages);
            }

            // several chapters case
            // go over the chapters and return the page range for this chapter
            for (int index = 0; index < Chapters.Count - 1; index++)
            {
                // compare the page id with the current chapter starting page
                // and the next chapter starting page
                // if between them return the range
                if (pageId >= Chapters[index].FirstAbsPageForSection && pageId < Chapters[index + 1].FirstAbsPageForSection)
                {
                    // tuple containing the page offset, the range start from the given id
                    int pageOffset = Chapters[index].FirstAbsPageForSection;
                    //there are at least two chapters
                    int range = 0;
                    if (index < Chapters.Count - 1)
                    {
                        range = Chapters[index + 1].FirstAbsPageForSection - Chapters[index].FirstAbsPageForSection;
                    }
                    else
                    {
                        range = _numberOfPages;
                    }
                    return new Tuple<int, int>(pageOffset, range);
                }
            }

            // the page is not in the first chapter and it is also not between two chapters
            // so we must be at the last chapter
            // return the rest of the pages/book
            return new Tuple<int, int>(Chapters.Last().FirstAbsPageForSection, _numberOfPages - Chapters.Last().FirstAbsPageForSection);
        }

        /// <summary>
        /// Same lookup as GetPageRangeForChapterWithPage, and the same sorted-order rule. Pages
        /// past the last chapter start, or before the first, resolve to the last chapter.
        /// </summary>
        public EnhancedContentSectionDAOView GetCurrentChapter(int pageId)
        {
            // no book only one chapter means the book itself
            // return the whole book
            if (Chapters.Count == 0)
            {
                return null;
            }
            // only one page means that this is a pdf
            // return the whole book
            else if (Chapters.Count == 1)
            {
                return Chapters.First();
            }

            // several chapters case
            // go over the chapters and return the current one
            for (int index = 0; index < Chapters.Count - 1; index++)
            {
                // compare the page id with the current chapter starting page
                // and the next chapter starting page
                // if between them return the range
                if (pageId >= Chapters[index].FirstAbsPageForSection &&
                    pageId < Chapters[index + 1].FirstAbsPageForSection)
                {
                    return Chapters[index];
                }
            }

            // the page is not in the first chapter and it is also not between two chapters
            // so we must be at the last chapter
            // return the rest of the pages/book
            return Chapters.Last();
        }

        /// <summary>
        /// Returns 0 when no content page has that absolute number.
        /// </summary>
        public int GetContentPageIdForAbsPagePage(int pageNo)
        {
            return ContentPages.Where(x => x.Absolute_page_number == pageNo).Select(x => x.Id).FirstOrDefault();
        }

        /// <summary>
        /// Returns null when no content page has that absolute number.
        /// </summary>
        public string GetPageLabelForAbsPage(int aPageNo)
        {
            return ContentPages.Where(x => x.Absolute_page_number == aPageNo).Select(x => x.Page_label).FirstOrDefault();
        }

        /// <summary>
        /// Matches labels without regard to case. Returns 0 when no label matches.
        /// </summary>
        public int GetPageAbsPageForPageLabel(string pageLabel)
        {
            return ContentPages.Where(x => x.Page_label.ToUpper().Equals(pageLabel.ToUpper())).Select(x => x.Absolute_page_number).FirstOrDefault();
        }

        /// <summary>
        /// The local user's highlights on the pages of one chapter, each with its absolute page
        /// number. An unknown section id gives none.
        /// </summary>
        public List<NativeReader.Highlight> GetHighlightsFromChapter(int sectionId)
        {
            var chapter = Chapters.FirstOrDefault(c => c.Id == sectionId);
            if (chapter == null)
            {
                return new List<NativeReader.Highlight>();
            }
            return GetHighlightsOnPages(chapter.FirstAbsPageForSection, chapter.LastAbsPageForSection)
                .Select(h => new NativeReader.Highlight { highlightId = h.HighlightId, highlightType = h.HighlightType, text = h.HighlightText, PageNumber = h.PageIndex })
                .ToList();
        }

        /// <summary>
        /// Absolute numbers of the pages that hold a highlight of the given colour, in page order.
        /// </summary>
        public List<int> GetHighlightPageNumbersForColor(HighlightType color)
        {
            return GetHighlightsOnPages(1, _numberOfPages)
                .Where(h => h.HighlightType == (int)color)
                .Select(h => h.PageIndex)
                .Distinct()
                .OrderBy(p => p)
                .ToList();
        }

        private IEnumerable<HighlightDAOView> GetHighlightsOnPages(int firstPage, int lastPage)
        {
            var pages = Enumerable.Range(firstPage, lastPage - firstPage + 1).ToArray();
            var journalDataStore = new JournalDataStore();
            return journalDataStore.GetHighlights(ProductId, DeviceUtils.UserId, pages)
                .Concat(journalDataStore.GetHighlightsWithStickyNotes(ProductId, DeviceUtils.UserId, pages));
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The _disposed flag makes repeated calls no-ops, so the native book is disposed at most
        /// once.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (_pdfBook != null)
                {
                    _pdfBook.Dispose();
                }
                _disposed = true;
            }
        }
        ~BookInstance()
        {
            Dispose(false);
        }
        #endregion
    }
}

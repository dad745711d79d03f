/*
 * Tracks one user's bookmarks for a book. It loads them from the local stores, works out whether
 * the current page is bookmarked, and adds or removes that page's bookmark, queueing each change
 * for upload to the cloud. Page changes arrive through BookmarksManager_PageChanged, which updates
 * the page number and recomputes the current-page state. AddBookmarkToDB and RemoveBookmark write
 * the database and then call RefreshBookmarks, which reloads Bookmarks, recomputes page state and
 * resets LazyBookmarks. Bookmarks stays null until RefreshBookmarks runs, so it must be called
 * before SetCurrentPageBookmark or a read of LazyBookmarks.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Evvezo.ContentDelivery.Sync;
using Evvezo.DataAccess;
using Evvezo.DataAccess.BookReader;
using DataViewModel.Model;
using AppResources.Localized;
using Misc;

namespace Evvezo.TextBooks.Reader
{
    public class BookmarksManager : INotifyPropertyChanged
    {
        /// <summary>
        /// Replaced wholesale by RefreshBookmarks rather than edited in place, so bindings learn of
        /// changes only through the "Bookmarks" notification raised there.
        /// </summary>
        public ObservableCollection<BookmarkDAO> Bookmarks { get; private set; }

        // 'lazy' observable collection that gradually fills with bookmarks (considerable lazy loading delay can occur during filling)
        public ObservableCollection<BookmarkDAO> LazyBookmarks
        {
            set
            {
                // Cancels any batch load still filling the previous collection, so it stops before
                // its next batch instead of adding to a list that is being dropped.
                Maybe.Do(m_lazyBookmarksCancellationTokenSource, s =>
                {
                    s.Cancel();
                });

                m_lazyBookmarks = value;
                OnPropertyChanged(nameof(LazyBookmarks));
            }
            get
            {
                // After a reset to null, the next read creates an empty collection and starts a
                // background copy of the current Bookmarks. The empty collection is returned at
                // once and its items arrive in batches afterwards.
                if (m_lazyBookmarks == null)
                {
                    m_lazyBookmarks = new ObservableCollection<BookmarkDAO>();
                    m_lazyBookmarksCancellationTokenSource = new CancellationTokenSource();
                    LoadLazyBookmarks(Bookmarks, m_lazyBookmarksCancellationTokenSource.Token);
                }

                return m_lazyBookmarks;
            }
        }

        /// <summary>
        /// Placeholder until the constructor assigns the real id.
        /// </summary>
        private int m_currentUserId = -1;
        public BookmarksManager(BookInstance mStore, int currentPageNumber, int currentUserId)
        {
            m_store = mStore;
            m_currentPageNumber = currentPageNumber;
            m_currentUserId = currentUserId;
        }

        public int CurrentUserId
        {
            get { return m_currentUserId; }
            set
            {
                m_currentUserId = value;
            }
        }

        public bool BookmarkButtonEnabled
        {
            get
            {
                return _bookmarkButtonEnabled;
            }
            set
            {
                _bookmarkButtonEnabled = value;
                OnPropertyChanged(nameof(BookmarkButtonEnabled));
            }
        }

        /// <summary>
        /// Takes the new page number from the event arguments and recomputes the bookmark state for
        /// that page.
        /// </summary>
        public void BookmarksManager_PageChanged(Task arg1, PageChangedEventArgs arg2)
        {
            m_currentPageNumber = arg2.CurrentPageNr;
            SetCurrentPageBookmark();
        }

        public BookmarkDAO CurrentPageBookmark
        {
            get { return _currentBookmark; }
            private set
            {
                _currentBookmark = value;
            }
        }

        public bool IsPagedBookmarked
        {
            get { return isPageBookmarked; }
            set
            {
                isPageBookmarked = value;
                OnPropertyChanged("IsPagedBookmarked");
            }
        }

        public bool IsPageLoaded
        {
            get { return _isPageLoaded; }
            private set
            {
                _isPageLoaded = value;
                OnPropertyChanged("IsPageLoaded");
            }
        }

        /// <summary>
        /// The page number is stored on the content markup row, not on the bookmark, so the markup
        /// is loaded by the bookmark's Content_markup_id.
        /// </summary>
        public int GetAbsolutePageNumber(BookmarkDAO bookmark)
        {
            return CustomDataStore.Instance.LoadContentMarkupDAOByID(bookmark.Content_markup_id).Absolute_page_number;
        }

        public void SetCurrentPageBookmark()
        {
            // Finds the published bookmark markup for this product, page and viewed user, then
            // matches it against the loaded list. A markup that is not in Bookmarks therefore
            // still gives a null current bookmark.
            var content_markup_id = BookReaderStore.Instance.SelectContentMarkupIdWithStatusAndUserId((int)ContentMarkupType.Bookmark, m_store.ProductId, m_currentPageNumber, (int)ContentMarkupStatus.Published, CurrentUserId);
            CurrentPageBookmark = Bookmarks.FirstOrDefault(p => p.Content_markup_id == content_markup_id);
            BookmarkButtonEnabled = true;
            IsPagedBookmarked = CurrentPageBookmark != null;
            // The final value enables the button only when the viewed user is the device user, so
            // another user's bookmarks cannot be toggled.
            BookmarkButtonEnabled = CurrentUserId == DeviceUtils.UserId;
        }

        #region Property changed stuff

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Copies the handler before the null check so an unsubscribe between check and call cannot
        /// cause a null invocation. An ArgumentException thrown by a subscriber is logged instead
        /// of propagated.
        /// </summary>
        private void OnPropertyChanged(string info)
        {
            var tmpHandler = this.PropertyChanged;
            if (tmpHandler != null)
            {
                try
                {
                    tmpHandler.Invoke(this, new PropertyChangedEventArgs(info));
                }
                catch (ArgumentException ae)
                {
                    LoggerFactory.Logger.LogError(ae);
                }
            }
        }

        #endregion

        /// <summary>
        /// Re-read from the book instance on every access, using the current page number.
        /// </summary>
        private EnhancedContentSectionDAOView CurrentChapter { get { return m_store.GetCurrentChapter(m_currentPageNumber); } }

        public void RemoveBookmarkFromDB()
        {
            // Requires CurrentPageBookmark to be non-null, and removes it only if it is still in
            // the loaded list.
            if (Bookmarks.Any(p => p.Id == CurrentPageBookmark.Id))
                RemoveBookmark(CurrentPageBookmark);
        }

        public async void AddBookmarkToDB()
        {
            // The lookup takes no status, so an earlier removed bookmark for this page is found
            // again and republished in the else branch instead of being inserted a second time.
            var bookmarkId = BookReaderStore.Instance.SelectContentMarkupId((int)ContentMarkupType.Bookmark, m_store.ProductId, m_currentPageNumber, CurrentUserId);
            if (bookmarkId <= 0)
            {
                // add bookmark
                var newBookmark = new BookmarkDAO();
                // The chapter label and the ", " separator are both empty when there is no chapter
                // or it has no label. With chapter "Ch 2" and page label "14", the arguments are
                // "Ch 2", ", ", "14".
                newBookmark.Name = string.Format(Strings.PdfViewerPage_BookmarkTItleBasedOnChapterAndPage,
                    CurrentChapter != null ? CurrentChapter.LongLabel : string.Empty,
                    CurrentChapter != null && !string.IsNullOrEmpty(CurrentChapter.LongLabel) ? ", " : "",
                    m_store.GetPageLabelForAbsPage(m_currentPageNumber));
                var newMarkup = new ContentMarkupDAO();
                newMarkup.Content_id = m_store.ContentId;
                newMarkup.Content_markup_type_id = (int)ContentMarkupType.Bookmark;
                newMarkup.Absolute_page_number = m_currentPageNumber;
                newMarkup.Product_id = m_store.ProductId;
                newMarkup.Product_version = 1;
                newMarkup.Version = 0;
                newMarkup.Status = (int)ContentMarkupStatus.Published;
                // The markup is owned by the device user, while the existence check above used
                // CurrentUserId.
                newMarkup.UserId = DeviceUtils.UserId;
                // Returns the new markup id; a value of zero or less means nothing was inserted,
                // and then no sync entry is queued.
                int insertedBookmarkId = CustomDataStore.Instance.InsertBookmarkIntoDataBase(newBookmark, newMarkup);
                if (insertedBookmarkId > 0)
                    StoreInUgcToCloud(insertedBookmarkId);
            }
            else
            {
                //update bookmark
                BookReaderStore.Instance.UpdateContentMarkupDAO(bookmarkId, "status", (int)ContentMarkupStatus.Published);
                // Sync entries already queued under this markup's guid are deleted before the
                // current state is queued again.
                var existingMarkup = CustomDataStore.Instance.LoadContentMarkupDAOByID(bookmarkId);
                CustomDataStore.Instance.DeleteInitiatedSyncUgcToCloud(TodoClientStore.Instance.GetDataStore(), existingMarkup.Entity_guid);

                StoreInUgcToCloud(bookmarkId);
            }

            RefreshBookmarks();
        }

        /// <summary>
        /// Serializes the bookmark and its markup to JSON and creates one sync row inside a
        /// transaction. The markup's guid is reused when set; otherwise a new bookmark guid is
        /// built, and it is not written back to the markup here.
        /// </summary>
        private static void StoreInUgcToCloud(int content_markup_id)
        {
            var ugc = BookReaderStore.Instance.LoadBookmarkDAOsByContentMarkupId(content_markup_id).FirstOrDefault();
            var contentMarkup = BookReaderStore.Instance.LoadContentMarkupDAOs().FirstOrDefault(p => p.Id == content_markup_id);

            var entityGuid = !string.IsNullOrEmpty(contentMarkup.Entity_guid)
                ? contentMarkup.Entity_guid
                : CustomDataStore.ConstructEntityGuid(Enumerations.UgcType.Bookmark);

            var entityJson = SyncUtils.GetJsonFromUgc(ugc, contentMarkup);

            TodoClientStore.Instance.GetDataStore().ExecuteStatementInTransaction(() =>
            {
                var syncUgcToCloudDAOresult = TodoClientStore.Instance.CreateSyncUgcToCloudDAO(
                    entityGuid, entityJson, Enumerations.GetUgcType(Enumerations.UgcType.Bookmark),
                    contentMarkup.Product_id, 1);

                // The transaction callback reports success only when the created sync row id is
                // positive.
                return syncUgcToCloudDAOresult > 0;
            });
        }

        public async void RemoveBookmark(BookmarkDAO bookmark)
        {
            // DeleteBookmark locates the markup from the current page, product and Published
            // status, not from the passed bookmark. A false result is only logged, and the list is
            // refreshed either way.
            if (!BookReaderStore.Instance.GetDataStore().ExecuteStatementInTransaction(() => DeleteBookmark(bookmark)))
            {
                LoggerFactory.Logger.LogError("Error removing bookmark");
            }

            RefreshBookmarks();
        }

        private bool DeleteBookmark(BookmarkDAO bookmark)
        {
            var contentMarkupId = BookReaderStore.Instance.SelectContentMarkupIdWithStatus((int)ContentMarkupType.Bookmark, m_store.ProductId, m_currentPageNumber, (int)ContentMarkupStatus.Published);

            if (contentMarkupId > 0)
            {
                // Removal is a status change to Removed, not a row delete. The change is then
                // queued for sync so the cloud copy is updated as well.
                BookReaderStore.Instance.UpdateContentMarkupDAO(contentMarkupId, "status", (int)ContentMarkupStatus.Removed);
                var contentMarkup = CustomDataStore.Instance.LoadContentMarkupDAOByID(contentMarkupId);
                CustomDataStore.Instance.DeleteInitiatedSyncUgcToCloud(TodoClientStore.Instance.GetDataStore(), contentMarkup.Entity_guid);
                StoreInUgcToCloud(contentMarkupId);
                return true;
            }
            return false;

        }

        public void RefreshBookmarks()
        {
            // Ids are filtered by bookmark type, product and CurrentUserId. When no ids match, an
            // empty collection is used instead of calling the loader.
            var content_markup_ids = BookReaderStore.Instance.SelectContentMarkupIdsByProductId((int)ContentMarkupType.Bookmark, m_store.ProductId, CurrentUserId);

            if (content_markup_ids.Count > 0)
                Bookmarks = CustomDataStore.Instance.LoadBookmarkDAOsByContentMarkupIds(BookReaderStore.Instance.GetDataStore(), content_markup_ids);
            else
                Bookmarks = new ObservableCollection<BookmarkDAO>();

            SetCurrentPageBookmark();

            // Raised by hand because the Bookmarks setter does not notify.
            OnPropertyChanged("Bookmarks");

            // clear 'lazy' collection to make all bookmarks reloaded
            LazyBookmarks = null;
        }

        // lazy loading
        const int BookmarsLazyLoadingStep = 50;
        /// <summary>
        /// A batch holds 50 bookmarks and batches are 10 ms apart.
        /// </summary>
        const int BookmarksLazyLoadingStepDelay = 10;

        readonly BookInstance m_store;
        int m_currentPageNumber;
        CancellationTokenSource m_lazyBookmarksCancellationTokenSource;
        ObservableCollection<BookmarkDAO> m_lazyBookmarks;
        bool _bookmarkButtonEnabled;
        BookmarkDAO _currentBookmark;
        bool _isPageLoaded;
        private bool isPageBookmarked;

        /// <summary>
        /// Works on the list passed in at start, so a later replacement of Bookmarks does not
        /// change it; items are added through the LazyBookmarks property. With 120 bookmarks: i=0
        /// adds items 0–49; i=50 adds 50–99; i=100 adds 100–119, and 150 ≥ 120 ends the loop. An
        /// empty list adds nothing and stops at once because 50 ≥ 0.
        /// </summary>
        private async void LoadLazyBookmarks(IList<BookmarkDAO> bookmarks, CancellationToken token)
        {
            int totalCount = bookmarks.Count;
            for (int i = 0; !token.IsCancellationRequested ; i += BookmarsLazyLoadingStep)
            {
                foreach (var bookmark in bookmarks.Skip(i).Take(BookmarsLazyLoadingStep))
                {
                    LazyBookmarks.Add(bookmark);
                }

                if (i + BookmarsLazyLoadingStep >= totalCount || token.IsCancellationRequested)
                    break;

                await Task.Delay(BookmarksLazyLoadingStepDelay);
            }
        }
    }
}

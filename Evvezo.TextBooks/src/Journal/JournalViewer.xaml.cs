/*
 * Shows a book's journal, a list of page thumbnails carrying each page's bookmark, highlights,
 * sticky notes and images, for one user chosen through a sharing popup. From here the reader,
 * flashcards, search and manual sync can be opened. The constructor subscribes to
 * NavigationController.Navigated, which captures the navigation data that the Loaded handler later
 * reads. Loaded checks DRM expiry, hooks the sync events, syncs if needed, builds the app bars,
 * initializes the view model and loads the page index. The view model then raises
 * JournalContentLoaded, and the loaded data is copied onto the bound items on the dispatcher
 * thread. Sync completion events either reload the index or show a toast.
 */
using System;
using System.Globalization;
using System.Linq;
using AppResources;
using AppResources.Localized;
using DataViewModel;
using Evvezo.Analytics;
using Evvezo.ContentDelivery.Sync;
using Evvezo.TextBooks.Common.Model;
using Evvezo.TextBooks.Controls;
using Evvezo.TextBooks.Drm;
using Evvezo.TextBooks.Helpers;
using Misc;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using DataViewModel.Model;
using System.Collections.Generic;
using Evvezo.TextBooks.Journal.UserControls;
using UgcType = Misc.Enumerations.UgcType;
using Evvezo.Content.ViewModel;
using System.Windows.Media;
using Evvezo.TextBooks.Reader;
using System.Windows.Threading;
using Evvezo.ContentDelivery.Sync.Pull;
using Evvezo.DataAccess;
using Evvezo.DataAccess.BookReader;

namespace Evvezo.TextBooks.Journal
{
    public partial class JournalViewer : Page
    {
        /// <summary>
        /// Set only by the sync button handler and cleared by either sync completion event; while
        /// true, further sync button presses are ignored.
        /// </summary>
        private bool m_isSyncing = false;
        /// <summary>
        /// Computed from the DRM attributes in the Loaded handler and read by LoadTopBar to disable
        /// the read button, so it must be set before InitializeAppBars runs.
        /// </summary>
        private bool _isEnterpriseExpired;
        /// <summary>
        /// Created per manual sync and handed to the cancellable "syncing" toast; cancelled and
        /// cleared when the sync request completes.
        /// </summary>
        private CancellationTokenSource m_syncCancellationTokenSource;
        /// <summary>
        /// Taken from the navigation data when the page is navigated to; its UserId is overwritten
        /// when another user is picked in the sharing popup.
        /// </summary>
        private JournalModel m_journalModel;

        /// <summary>
        /// Backed by DataContext, so the getter yields null if DataContext holds anything other
        /// than a JournalPageViewModel.
        /// </summary>
        private DataViewModel.JournalPageViewModel ViewModel
        {
            get { return this.DataContext as DataViewModel.JournalPageViewModel; }
            set { this.DataContext = value; }
        }

        private BottomAppBar _bottomBar;
        private TopBarForBookViewControl _topBarForBookViewControl;
        private JournalNavigationData _navigationData;
        private PubSubPopup m_pubSubPopup;
        private FacetedSearchPopup _searchPopupControl;
        /// <summary>
        /// Page index to scroll to once content arrives; -1 unless the navigation data held a saved
        /// journal position for the current user.
        /// </summary>
        private int _scrollToPageIndex = -1;

        /// <summary>
        /// Navigated is subscribed here rather than in Loaded because Loaded dereferences
        /// _navigationData, which only the Navigated handler assigns.
        /// </summary>
        public JournalViewer()
        {
            InitializeComponent();

            ViewModel = new JournalPageViewModel(new JournalDataProvider(new JournalDataStore()));

            ViewModel.JournalContentLoaded += ViewModelJournalContentLoaded;
            NavigationController.Instance.Navigated += NavigationServiceNavigated;
            Loaded += JournalViewer_Loaded;
            Unloaded += JournalViewer_Unloaded;
        }

        /// <summary>
        /// The DRM attribute object is disposed by the using block once the rental and enterprise
        /// expiry flags are read against the last trusted server time.
        /// </summary>
        private async void JournalViewer_Loaded(object sender, RoutedEventArgs e)
        {
            using (var drmAttr = NativeReader.ProductLicenseManager.Instance().playByProductId(
                DeviceUtils.SushiDbLocation,
                DeviceUtils.DeviceName,
                _navigationData.Book.ProductId))
            {

                bool isRental = drmAttr.isRental();
                bool isExpired = drmAttr.isExpired(Misc.DeviceUtils.LastTrustedServerTimeSec);
                bool isEnterprise = drmAttr.isEnterprise();
                ViewModel.BookRentalExpired = isRental && isExpired;
                _isEnterpriseExpired = isEnterprise && isExpired;
            }

            SyncManager.Instance.SyncRequestCompleded += SyncManagerInstanceOnSyncRequestCompleded;
            SyncManager.Instance.SyncPullEventCompleted += SyncManagerInstanceOnSyncPullEventCompleted;

            // Sync and app bar setup are awaited before the view model is initialized, and the
            // read button state depends on _isEnterpriseExpired set above.
            await SyncManager.Instance.SyncBookIfNeeded(_navigationData.Book);
            await InitializeAppBars();

            // The view model must be initialized with the journal model before LoadIndex is called
            // further down.
            ViewModel.Initialize(m_journalModel);

            BookModel book = AppDataViewModel.Instance.Books.FirstOrDefault(x => string.Equals(x.ProductId, m_journalModel.ProductId));

            // BookTitle is set before SetupPubsub because creating the popup passes
            // ViewModel.BookTitle to its constructor.
            ViewModel.BookTitle = book.Title;

            SetupPubsub();
            await LoadIndexAndStartPagesLoading();
        }

        /// <summary>
        /// Selects the journal's current user in the sharing popup and copies that user's label
        /// onto the top bar's share button, so the top bar must already exist.
        /// </summary>
        private void SetupPubsub()
        {
            EnsurePubSubPopupIsCreated();

            m_pubSubPopup.SelectUser(m_journalModel.UserId);
            var user = m_pubSubPopup.UserList.FirstOrDefault(u => u.UserId == m_journalModel.UserId);
            Maybe.Do(user, u => _topBarForBookViewControl.ShareButtonText = u.Label);

        }

        /// <summary>
        /// Starts loading at the position saved for the current user, or -1 if none. For example,
        /// with JournalPageNo {A: 12}, user A loads from 12 and user B from -1. Called on load,
        /// after a relevant sync pull and after a user switch.
        /// </summary>
        private async System.Threading.Tasks.Task LoadIndexAndStartPagesLoading()
        {
            int startPageIndex;
            if (_navigationData.JournalPageNo.TryGetValue(m_journalModel.UserId, out startPageIndex))
            {
                await ViewModel.LoadIndex(startPageIndex);
            }
            else
            {
                await ViewModel.LoadIndex(-1);
            }
        }

        /// <summary>
        /// Loaded subscribes to the sync events each time it runs, so they are removed here.
        /// Otherwise SyncManager would keep calling into this page after it is unloaded, and a
        /// second load would add duplicate handlers.
        /// </summary>
        private void JournalViewer_Unloaded(object sender, RoutedEventArgs routedEventArgs)
        {
            SyncManager.Instance.SyncRequestCompleded -= SyncManagerInstanceOnSyncRequestCompleded;
            SyncManager.Instance.SyncPullEventCompleted -= SyncManagerInstanceOnSyncPullEventCompleted;

            AnalyticsLogger.PopJournalSession();
            ThumbnailsGenerator.Instance.Cleanup(m_journalModel.ProductId);
        }

        /// <summary>
        /// Each tuple pairs the item already bound in the list (Item1) with freshly loaded data
        /// (Item2). The data is copied onto Item1 so the existing bound items update in place.
        /// Because the delegate is async, Dispatcher.Invoke returns at its first await, and the
        /// rest of the loop continues later on the dispatcher.
        /// </summary>
        private void ViewModelJournalContentLoaded(List<Tuple<JournalPageContentViewModel, JournalPageContentViewModel>> matchedContent)
        {
            Dispatcher.Invoke(async delegate
            {
                foreach (var journal in matchedContent)
                {
                    var modelContent = journal.Item1;
                    var loadedContent = journal.Item2;

                    modelContent.PageLabel = loadedContent.PageLabel;
                    modelContent.Bookmark = loadedContent.Bookmark;
                    modelContent.Highlights = loadedContent.Highlights;
                    modelContent.StickyNotes = loadedContent.StickyNotes;
                    modelContent.ImportantImages = loadedContent.ImportantImages;
                    modelContent.PageLoaded = true;
                    // Thumbnails are fetched one page at a time, each awaited before the next page
                    // is updated.
                    modelContent.ImageSource = await ThumbnailsGenerator.Instance.GetThumbnailFor(_navigationData.JournalModel.ProductId, modelContent.PageIndex, null);

                    modelContent.RefreshContent();
                }

                // Scrolls only if the page saved for this user at navigation time is among the
                // pages in this batch.
                var matched = matchedContent.FirstOrDefault(x => x.Item1.PageIndex == _scrollToPageIndex);
                if (matched != null)
                {
                    lstJournalPage.ScrollIntoView(matched.Item1);
                }
            });
        }

        /// <summary>
        /// Clears the syncing flag for any product. The index is reloaded only when the event
        /// concerns this journal's product and at least one UGC type changed, so ("P1", {}) reloads
        /// nothing.
        /// </summary>
        private void SyncManagerInstanceOnSyncPullEventCompleted(object o, Tuple<string, HashSet<UgcType>> args)
        {
            m_isSyncing = false;

            if (!string.Equals(args.Item1, m_journalModel.ProductId)) return;
            if (!args.Item2.Any()) return;

            Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action) (async () =>
            {
                await LoadIndexAndStartPagesLoading();
            }));
        }

        /// <summary>
        /// Cancelling the token ends the cancellable toast started by the sync button. Nulling the
        /// source means a later completion with no new button press has nothing to cancel. The
        /// success toast appears only when Result is true.
        /// </summary>
        private void SyncManagerInstanceOnSyncRequestCompleded(object o, BoolResultEventArgs args)
        {
            m_isSyncing = false;

            Dispatcher.InvokeAsync(() =>
            {
                if (m_syncCancellationTokenSource != null)
                {
                    m_syncCancellationTokenSource.Cancel();
                    m_syncCancellationTokenSource = null;
                }

                if (args.Result)
                {
                    ToastHelper.DisplayTextToastWithHeaderAndBody(Strings.PDFViewerPage_LoadTopBar_Sync,
                        Strings.PDFViewerPage_LoadTopBar_Sync_Success);
                }
            });
        }

        /// <summary>
        /// Unsubscribes itself so that only the first navigation after construction supplies this
        /// page's data; later navigations elsewhere cannot overwrite it.
        /// </summary>
        private void NavigationServiceNavigated(object sender, NavigationEventArgs e)
        {
            NavigationController.Instance.Navigated -= NavigationServiceNavigated;
            _navigationData = e.ExtraData as JournalNavigationData;
            m_journalModel = _navigationData.JournalModel;
            DataViewModel.Common.weblinkImageFactory = null;

            int startJounalIndex;
            // When a position is saved for the current user, it becomes the scroll target used
            // once content loads.
            if (_navigationData.JournalPageNo.TryGetValue(m_journalModel.UserId, out startJounalIndex))
            {
                _scrollToPageIndex = startJounalIndex;
            }
        }

        /// <summary>
        /// Opens the reader at the tapped page. The reader page number is PageIndex - 1, so
        /// thumbnail PageIndex 5 gives pageNo 4. That number is also stored as the book's
        /// CurrentLeftPageNo attribute in invariant culture.
        /// </summary>
        private void ImgThumbnail_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var journalContent = Maybe.As<FrameworkElement>(sender).DataContext as JournalPageContentViewModel;
            if (journalContent == null)
            {
                return;
            }

            var book = _navigationData.Originator.Book;
            if (book == null) return;

            var pageNo = journalContent.PageIndex - 1;

            var course = AppDataViewModel.Instance.Courses.FirstOrDefault(
                course1 => course1.Books.Any(book1 => book1.ProductId == m_journalModel.ProductId));
            var courseTitle = course != null ? course.Title : null;


            CustomDataStore.Instance.SetBookAttribute("CurrentLeftPageNo", pageNo.ToString(CultureInfo.InvariantCulture),
                m_journalModel.ContentId);


            var bookNavigationData = new BookReaderNavigationData(book)
            {
                PageNo = pageNo,
                UserId = m_journalModel.UserId,
                JournalPageNo = _navigationData.JournalPageNo
            };

            // Navigation is passed as a callback to the DRM check instead of being called
            // directly.
            new DrmCheckAllowOpenReader(m_journalModel.ProductId).HandleOpeningReader(
                () => NavigationController.Instance.NavigateToBookContext(PageType.BookReader, bookNavigationData).Result);
        }

        /// <summary>
        /// Each list item records its page index as the current user's saved position when its
        /// border loads, so the last item loaded wins. The same dictionary is passed on to the
        /// reader, flashcards and back into LoadIndexAndStartPagesLoading.
        /// </summary>
        private void LstBorder_OnLoaded(object sender, RoutedEventArgs e)
        {
            var journalContent = Maybe.As<FrameworkElement>(sender).DataContext as JournalPageContentViewModel;
            if (journalContent != null)
            {
                if (_navigationData.JournalPageNo.ContainsKey(m_journalModel.UserId))
                {
                    _navigationData.JournalPageNo[m_journalModel.UserId] = journalContent.PageIndex;
                }
                else
                {
                    _navigationData.JournalPageNo.Add(m_journalModel.UserId, journalContent.PageIndex);
                }
            }
        }

        /// <summary>
        /// Each bar is created only if it does not exist yet, so repeated loads reuse the existing
        /// bars.
        /// </summary>
        private async System.Threading.Tasks.Task InitializeAppBars()
        {
            if (_topBarForBookViewControl == null)
            {
                await LoadTopBar();
            }

            if (_bottomBar == null)
            {
                LoadBottomBar();
            }
        }

        /// <summary>
        /// The control is built only once and only when a book is present. The feature set and
        /// handlers are refreshed on every call. Each handler is removed before it is added, so
        /// repeated calls never attach it twice.
        /// </summary>
        private async System.Threading.Tasks.Task LoadTopBar()
        {
            var book = _navigationData.Book;

            if (_topBarForBookViewControl == null && book != null)
            {
                var chapter = m_journalModel.CurrentChapter;
                var chapterLabel = Maybe.With(chapter, x => x.LongLabel);

                _topBarForBookViewControl = new TopBarForBookViewControl(book.Title, chapterLabel);
                // The read button shows the journal model's current page as its subtitle and is
                // disabled for an expired enterprise license.
                _topBarForBookViewControl.ReadButtonSubtitle = m_journalModel.CurrentPage;
                _topBarForBookViewControl.ReadButton.IsEnabled = !_isEnterpriseExpired;
            }

            if (_topBarForBookViewControl != null)
            {
                var featureSet = FeatureSet.ForContext(PageType.Journal, book);
                _topBarForBookViewControl.Initialize(PageType.Journal, featureSet);
                _topBarForBookViewControl.ReadButtonClicked -= TopBarForBookViewControlOnReadButtonClicked;
                _topBarForBookViewControl.ReadButtonClicked += TopBarForBookViewControlOnReadButtonClicked;
                _topBarForBookViewControl.FlashCardsButtonClicked -= TopBarForBookViewControlOnFlashCardsButtonClicked;
                _topBarForBookViewControl.FlashCardsButtonClicked += TopBarForBookViewControlOnFlashCardsButtonClicked;
                _topBarForBookViewControl.ShareButtonClicked -= TopBarForBookViewControlOnShareButtonClicked;
                _topBarForBookViewControl.ShareButtonClicked += TopBarForBookViewControlOnShareButtonClicked;
                _topBarForBookViewControl.SyncButtonClicked -= TopBarForBookViewControlOnSyncButtonClicked;
                _topBarForBookViewControl.SyncButtonClicked += TopBarForBookViewControlOnSyncButtonClicked;
                _topBarForBookViewControl.FindButtonClicked -= TopBarForBookViewControlFindButtonClicked;
                _topBarForBookViewControl.FindButtonClicked += TopBarForBookViewControlFindButtonClicked;
            }
            ApplicationShell.Instance.MainWindow.ShowInTopBar(_topBarForBookViewControl);
        }

        /// <summary>
        /// Ignored while a sync is already running or when offline. The token source is created
        /// before the toast so the request-completed handler can cancel that toast's token.
        /// </summary>
        private async void TopBarForBookViewControlOnSyncButtonClicked()
        {
            LoggerFactory.Logger.LogDebug("JournalViewer.TopBarForBookViewControlOnSyncButtonClicked");
            if (m_isSyncing) return;

            if (!NetworkConnectionHelper.Instance.InternetConnectionIsOn)
            {
                ToastHelper.DisplayTextToastWithHeaderAndBody(Strings.NoConnectivityTitle, Strings.NoConnectivityContent);
                return;
            }

            m_isSyncing = true;
            m_syncCancellationTokenSource = new CancellationTokenSource();

            ToastHelper.DisplayCancellableTextToastWithHeaderAndBody(Strings.PDFViewerPage_LoadTopBar_Sync,
                Strings.PDFViewerPage_LoadTopBar_Syncing, m_syncCancellationTokenSource.Token);
            await SyncManager.Instance.SyncBook(m_journalModel.ProductId);
        }

        /// <summary>
        /// Creates the popup lazily, once, with the current book title. Its event handlers are
        /// attached only at creation.
        /// </summary>
        private void EnsurePubSubPopupIsCreated()
        {
            if (m_pubSubPopup == null)
            {
                m_pubSubPopup = new PubSubPopup(ViewModel.BookTitle, m_journalModel.ProductId);
                m_pubSubPopup.VisibleUgcTypeChaged -= pubSub_VisibleUgcTypeChaged;
                m_pubSubPopup.VisibleUgcTypeChaged += pubSub_VisibleUgcTypeChaged;
                m_pubSubPopup.ManageSharingClicked -= pubSub_ManageSharingClicked;
                m_pubSubPopup.ManageSharingClicked += pubSub_ManageSharingClicked;
            }
        }

        /// <summary>
        /// Requires connectivity and a signed-in user, each failing case showing its own toast. The
        /// popup is shown only for books whose IsOOBE flag is false.
        /// </summary>
        private void TopBarForBookViewControlOnShareButtonClicked()
        {

            if (!NetworkConnectionHelper.Instance.InternetConnectionIsOn)
            {
                ToastHelper.DisplayTextToastWithHeaderAndBody(Strings.NoConnectivityTitle, Strings.NoConnectivityContent);
                return;
            }

            if (!(Application.Current as ApplicationShell).RegistrationManager.IsSignedIn)
            {
                ToastHelper.DisplayTextToastWithHeaderAndBody(Strings.ShareLoginTitle, Strings.ShareLoginText);
                return;
            }

            if (!_navigationData.Book.IsOOBE)
            {
                ShowPubSubPopup();
            }
        }

        private void ShowPubSubPopup()
        {
            EnsurePubSubPopupIsCreated();
            m_pubSubPopup.Show(_topBarForBookViewControl);
        }

        /// <summary>
        /// Switching user changes the journal model's UserId and reinitializes the view model. The
        /// index is then reloaded from that user's saved position before the popup is hidden.
        /// </summary>
        private async void pubSub_VisibleUgcTypeChaged(KUserDAO obj)
        {
            _topBarForBookViewControl.ShareButtonText = obj.Label;
            m_journalModel.UserId = obj.UserId;
            ViewModel.Initialize(m_journalModel);
            await LoadIndexAndStartPagesLoading();

            if (m_pubSubPopup != null)
                m_pubSubPopup.Hide();
        }

        /// <summary>
        /// Only logs analytics. The page number is made one-based, so Originator.PageNo 0 is logged
        /// as "1", and the literal "(null)" is logged when there is no current chapter.
        /// </summary>
        private void pubSub_ManageSharingClicked()
        {
            if (!NetworkConnectionHelper.Instance.InternetConnectionIsOn)
            {
                ToastHelper.DisplayTextToastWithHeaderAndBody(Strings.NoConnectivityTitle, Strings.NoConnectivityContent);
                return;
            }

            var productId = m_journalModel.ProductId;
            var pageNo = (_navigationData.Originator.PageNo + 1).ToString();
            var chapter = m_journalModel.CurrentChapter != null ? m_journalModel.CurrentChapter.LongLabel : "(null)";

            AnalyticsLogger.LogManageSharing(productId, pageNo, chapter);
        }

        /// <summary>
        /// Loads the book to get its chapter list and falls back to its first chapter when the
        /// journal has none. The flashcards analytics session is pushed before navigating.
        /// </summary>
        private async void TopBarForBookViewControlOnFlashCardsButtonClicked()
        {
            var book = new BookInstance(m_journalModel.ProductId);
            await book.Initialize();

            var chapter = m_journalModel.CurrentChapter;
            chapter = chapter ?? book.Chapters.FirstOrDefault();

            var flashCardModel = new FlashCardModel(chapter, book.ProductId, book.Chapters.ToList(), m_journalModel.CurrentPage);

            await AnalyticsLogger.PushFlashCardsSession(
                    AnalyticsDefs.FlashCardsReferrer.Book,
                    book.ProductId,
                    AnalyticsDefs.FlashCardsViewMode.Grid
                );

            // The originator and the shared journal position dictionary are carried forward.
            var navigationData = new FlashCardsNavigationData(_navigationData.Book, flashCardModel)
            {
                View = PageType.Flashcards,
                UserId = m_journalModel.UserId,
                JournalPageNo = _navigationData.JournalPageNo
            };
            navigationData.Originator = _navigationData.Originator;
            await NavigationController.Instance.NavigateToBookContext(PageType.Flashcards, navigationData);
        }


        /// <summary>
        /// Unlike a thumbnail tap, this sets no PageNo, only the originator, user and journal
        /// positions. It goes through the same DRM check.
        /// </summary>
        private void TopBarForBookViewControlOnReadButtonClicked()
        {
            new DrmCheckAllowOpenReader(m_journalModel.ProductId).HandleOpeningReader(
                () => NavigationController.Instance.NavigateToBookContext(PageType.BookReader,
                    new BookReaderNavigationData(_navigationData.Book)
                    {
                        View = PageType.BookReader,
                        Originator = _navigationData.Originator,
                        UserId = m_journalModel.UserId,
                        JournalPageNo = _navigationData.JournalPageNo
                    }).Result);
        }

        /// <summary>
        /// The search filter is reset to "Book" on every press. The popup is created and wired
        /// once, then reused.
        /// </summary>
        private async void TopBarForBookViewControlFindButtonClicked()
        {
            SearchViewModel.Instance.InitialFilterType = "Book";

            if (_searchPopupControl == null)
            {
                _searchPopupControl = new FacetedSearchPopup();

                _searchPopupControl.AllResultsSelected -= SearchPopupControlAllResultsSelected;
                _searchPopupControl.AllResultsSelected += SearchPopupControlAllResultsSelected;
            }

            _searchPopupControl.Show();
        }

        /// <summary>
        /// Hides the find popup, then opens the full search results for this book with the
        /// journal's originator and current user.
        /// </summary>
        private async void SearchPopupControlAllResultsSelected()
        {
            // hide find popup
            if (_searchPopupControl != null)
            {
                _searchPopupControl.Hide();
            }

            // navigate to search details
            var searchNavigationData = new SearchNavigationData(_navigationData.Book);
            searchNavigationData.View = PageType.SearchResults;
            searchNavigationData.Originator = _navigationData.Originator;
            searchNavigationData.UserId = m_journalModel.UserId;
            await NavigationController.Instance.NavigateToBookContext(PageType.SearchResults, searchNavigationData);
        }

        /// <summary>
        /// Collapses the bottom bar controls for scrubbing, sticky notes, terms, go-to, bookmarks,
        /// PDF import and term or course selection.
        /// </summary>
        private void LoadBottomBar()
        {
            _bottomBar = new BottomAppBar
            {
                ScrubberVisibility = Visibility.Collapsed,
                StickyNoteButtonVisibility = Visibility.Collapsed,
                AddTermButtonVisibility = Visibility.Collapsed,
                GoToVisibility = Visibility.Collapsed,
                BookmarksVisibility = Visibility.Collapsed,
                Win7ImportPdfButtonVisibility = Visibility.Collapsed
            };

            _bottomBar.ManageTermSelectionVisibility = Visibility.Collapsed;
            _bottomBar.ManageCourseSelectionVisibility = Visibility.Collapsed;

            ApplicationShell.Instance.MainWindow.ShowInBottomBar(_bottomBar);
        }

        /// <summary>
        /// Reuses the read button handler, so the same DRM check and reader navigation apply.
        /// </summary>
        private void EmptyOrRentalExpiredJournal_OnReturnToBookButtonClicked(object sender, EventArgs e)
        {
            TopBarForBookViewControlOnReadButtonClicked();
        }
    }
}

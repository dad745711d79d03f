using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Windows.Threading;
using AppResources;
using AppResources.Localized;
using DataViewModel;
using DataViewModel.Enum;
using DataViewModel.Model;
using Evvezo.Analytics;
using Evvezo.Content.ViewModel.CopyPaste;
using Evvezo.ContentDelivery.Registration;
using Evvezo.ContentDelivery.Sync;
using Evvezo.DataAccess;
using Evvezo.DataAccess.BookReader;
using Evvezo.TextBooks.Common.Model;
using Evvezo.TextBooks.Controls;
using Evvezo.TextBooks.Helpers;
using Evvezo.TextBooks.Reader.HtmlLinks;
using Evvezo.TextBooks.Reader.SmartLinks;
using Evvezo.TextBooks.Reader.VideoPlayer;
using Evvezo.TextBooks.WebViewer;
using Misc;

namespace Evvezo.TextBooks.Reader
{
    /// <summary>
    /// The book reader. NavigationController opens it with a BookReaderNavigationData (the book,
    /// the page to open, the user whose notes are shown); Page_Loaded opens the book and renders
    /// the page. Page numbers are zero-based here (_currentPage) and one-based for the licence
    /// check, the database and the page-changed listeners.
    /// </summary>
    public partial class PDFViewerPage : System.Windows.Controls.Page, INotifyPropertyChanged
    {
        #region Fields

        private BookReaderNavigationData _navigationData;
        private int _currentUser;
        private int _currentPage = -1;
        private BookInstance _bookInstance;
        private EnhancedContentSectionDAOView _currentChapter;
        private FeatureSet _features;
        private ApplicationShell _app;
        private CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();

        private Win7PageImageProvider _mPageProvider;
        private readonly DRMValidator _drmValidator;
        private BookmarksManager _bookmarksManager;
        private StickyNoteController _stickyNoteController;
        private SmartLinksDataProvider slProvider;
        private HighlightGrabber _grabberController;
        private CopyController _copyController;
        private Action<Task, PageChangedEventArgs> _pageChangedAction = (task, args) => { };

        private TopBarForBookViewControl _topBarForBookViewControl;
        private ReaderGotoControl _readerGoToControl;
        private ZoomedImagePopover _zoomedImage;
        private SmartLinksPopover SLPop;
        private HtmlLinksWindow htmlLinkWindow;
        private VideoPlayerWindow videoPlayerWindow;
        private PubSubPopup pubSub;
        private FacetedSearchPopup _searchPopupControl;
        private FirstTimeHighlightInfo _firstTimeHighlightInfo;

        private bool _isSyncing;
        private bool _shouldShowSyncPopup;
        private CancellationTokenSource _source;

        private readonly DispatcherTimer _resizeTmr = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(300) };
        private bool _resizing;

        // Gesture state: the element pressed, where, and the points the pointer went through.
        private FrameworkElement _frameworkElement;
        private FrameworkElement _sideBarFrameworkElement;
        private Point _pressPosition;
        private Point _dragStart;
        private readonly List<GesturePoint> _currentGesturePoints = new List<GesturePoint>();
        private readonly SwipeInfo _swipeInfo = new SwipeInfo();
        private bool _highlightStarted;
        private bool _changeHighlightStartPos;
        private HightlightGrabberControl _grabberToUpdate;
        private int _pageWidth;
        private int _pageHeight;

        /// <summary>
        /// The mode new highlights are made in; 0 is the reader's plain highlighting.
        /// </summary>
        private int CurrentMode;

        #endregion

        public PDFViewerPage()
        {
            InitializeComponent();

            _app = (ApplicationShell)Application.Current;
            _drmValidator = new DRMValidator(GetBookInstance, GetCurrentPage);
            _resizeTmr.Tick += ResizeTimerTick;

            // The page gets its book from the Navigated event, which comes before Loaded.
            NavigationController.Instance.Navigated += InstanceNavigated;
            NavigationController.Instance.Navigating += NavigationServiceNavigating;
            NavigationController.Instance.Closing += ApplicationExit;
            _app.RegistrationManager.GettingUserIdCompleted += RegistrationManagerGettingUserIdCompleted;

            PageSurface.PreviewMouseDown += PageSurfaceOnPreviewMouseDown;
            PageSurface.MouseMove += PageSurfaceMouseMove;
            RootContainer.MouseUp += MouseUpOnImagePageHandler;
            RootContainer.MouseLeave += RootContainerOnMouseLeave;
            RootContainer.MouseDown += RootContainerOnMouseDown;
            SearchResults.SearchResultClicked += result => _searchPopupControl_ResultSelected(SearchResults, result);

            Loaded += Page_Loaded;
            Unloaded += SaveAndCleanPageResources;
        }

        public BookModel BookModel { get; private set; }

        private BookReaderNavigationData NavigationData
        {
            get { return _navigationData; }
        }

        /// <summary>
        /// Raised after each render with the one-based page.
        /// </summary>
        public event Action<Task, PageChangedEventArgs> PageChanged;

        private int PageWidth
        {
            get { return _pageWidth; }
            set
            {
                _pageWidth = value;
                PageSurface.Width = value;
            }
        }

        private int PageHeight
        {
            get { return _pageHeight; }
            set
            {
                _pageHeight = value;
                PageSurface.Height = value;
            }
        }

        /// <summary>
        /// The name of the user whose notes are shown, as the share button shows it.
        /// </summary>
        private string VisibleUgcContentType { get; set; }

        /// <summary>
        /// The search hits beside the page, shown when the reader was opened from a search.
        /// </summary>
        private bool SearchPanelVisible
        {
            get { return SearchResultsContainer.Visibility == Visibility.Visible; }
            set
            {
                SearchResultsContainer.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
                OnPropertyChanged("SearchPanelVisible");
            }
        }

        #region Navigation and teardown

        private void InstanceNavigated(object sender, NavigationEventArgs e)
        {
            if (e.Content != this)
            {
                return;
            }
            NavigationController.Instance.Navigated -= InstanceNavigated;

            _navigationData = (BookReaderNavigationData)e.ExtraData;
            BookModel = _navigationData.Book;
            // -1 opens the book at its last opened page.
            _currentPage = _navigationData.PageNo;
            // A reader opened from the library shows the device user's notes.
            _currentUser = _navigationData.UserId > 0 ? _navigationData.UserId : DeviceUtils.UserId;
        }

        private async void NavigationServiceNavigating(object sender, NavigatingCancelEventArgs e)
        {
            _stickyNoteController?.SaveIfOpen();
            await CleanEnvironmentAndNavigateAway3();
        }

        private void ApplicationExit(object sender, CancelEventArgs e)
        {
            _stickyNoteController?.SaveIfOpen();
            CleanEnvironmentAndNavigateAway2();
        }

        private async Task CleanPageResources()
        {
            _cancellationTokenSource.Cancel();
            if (_currentRenderTask != null)
            {
                await _currentRenderTask;
            }
            HidePagePopups();
            if (_mPageProvider != null)
            {
                _mPageProvider.StopRenderingLoop();
                _mPageProvider.MakePagesImagesInvisible();
            }
        }

        /// <summary>
        /// Sets the reader at its current page as where the next view returns to.
        /// </summary>
        private void SetOriginator(BookNavigationData navigationData)
        {
            navigationData.Originator = new BookReaderNavigationData(BookModel)
            {
                View = PageType.BookReader,
                PageNo = _currentPage,
                UserId = _currentUser,
                JournalPageNo = _navigationData.JournalPageNo
            };
        }

        #endregion

        #region Managers and bars

        private void LoadManagers()
        {
            _bookmarksManager = new BookmarksManager(_bookInstance, _currentPage + 1, _currentUser);
            _bookmarksManager.PropertyChanged -= _bookmarksManager_PropertyChanged;
            _bookmarksManager.PropertyChanged += _bookmarksManager_PropertyChanged;
            _bookmarksManager.RefreshBookmarks();

            slProvider = new SmartLinksDataProvider(_bookInstance) { CurrentUser = _currentUser };

            _grabberController = new HighlightGrabber(leftGrabber, rightGrabber);

            // The sticky notes count pages from 1, as the database does.
            _stickyNoteController = new StickyNoteController(dockedStickiesCanvas, _mPageProvider, _bookInstance, _features,
                _currentUser, () => _currentPage + 1, this, _pageScroll);
            _stickyNoteController.InitStickyNoteManager();

            _readerGoToControl = new ReaderGotoControl(_bookmarksManager, _bookInstance);
            _readerGoToControl.SelectionChanged += _readerGoToControl_SelectionChanged;

            _pageChangedAction = _bookmarksManager.BookmarksManager_PageChanged;
            _pageChangedAction += slProvider.SmartLinksDataProvider_PageChanged;
            _pageChangedAction += (task, args) => _mPageProvider.AddSmartlinksFromList(slProvider.AllLinks);
            _pageChangedAction += (task, args) =>
            {
                var handler = PageChanged;
                if (handler != null)
                {
                    handler(task, args);
                }
            };

            // Copying text goes through the publisher's limits (DataViewModel).
            _copyController = CopyControllerFactory.Create(ToastNotificationService.Instance, NetworkConnectionHelper.Instance,
                new Evvezo.Content.ViewModel.CopyPaste.Clipboard());

            _mPageProvider.HighlightSelected -= ShowHighlightMenu;
            _mPageProvider.HighlightSelected += ShowHighlightMenu;
            HightlightContextMenu.ParentContainer = BgContainer;
            HightlightContextMenu.ChangeColor -= HightlightContextMenu_ChangeColor;
            HightlightContextMenu.ChangeColor += HightlightContextMenu_ChangeColor;
            HightlightContextMenu.DeleteHightlight -= DeleteHighlightIfSticky;
            HightlightContextMenu.DeleteHightlight += DeleteHighlightIfSticky;
            HightlightContextMenu.AddStickyNote -= HightlightContextMenu_AddStickyNote;
            HightlightContextMenu.AddStickyNote += HightlightContextMenu_AddStickyNote;
            HightlightContextMenu.ShowStickyNote -= _stickyNoteController.ShowStickyPopup;
            HightlightContextMenu.ShowStickyNote += _stickyNoteController.ShowStickyPopup;
            HightlightContextMenu.Search -= HightlightContextMenu_Search;
            HightlightContextMenu.Search += HightlightContextMenu_Search;
            HightlightContextMenu.SmartLinkSelected -= ProcessSmartLink;
            HightlightContextMenu.SmartLinkSelected += ProcessSmartLink;
            HightlightContextMenu.AddUserLink -= SLPop_AddUserLink;
            HightlightContextMenu.AddUserLink += SLPop_AddUserLink;
            HightlightContextMenu.Copied -= HightlightContextMenu_Copied;
            HightlightContextMenu.Copied += HightlightContextMenu_Copied;
        }

        /// <summary>
        /// Points every manager at the user whose notes are shown.
        /// </summary>
        private void UpdateAllManagers()
        {
            _bookmarksManager.CurrentUserId = _currentUser;
            slProvider.CurrentUser = _currentUser;
            _stickyNoteController.UpdateCurrentUser(_currentUser);
            _mPageProvider.CurrentUser = _currentUser;
        }

        /// <summary>
        /// Reads the page's notes, links and bookmarks again and renders it again, keeping the
        /// scroll position.
        /// </summary>
        private async Task RefreshUIData()
        {
            _bookmarksManager.RefreshBookmarks();
            slProvider.GoToPage(_currentPage + 1, true);
            await _mPageProvider.DisplaySurfaceChanged();
            await RenderPageKeepingScroll(_currentPage);
        }

        private Task Dispatch(Action action)
        {
            return Dispatcher.InvokeAsync(action).Task;
        }

        private Task Dispatch(Func<Task> action)
        {
            return Dispatcher.InvokeAsync(action).Task.Unwrap();
        }

        private void SetupViewForCurrentUser()
        {
            // Another user's notes can be read but not synced.
            if (_currentUser != DeviceUtils.UserId)
            {
                _features.DisableAll(new List<Features> { Features.Sync });
                _topBarForBookViewControl.Initialize(PageType.BookReader, _features);
            }
            // A reader opened from a search shows the hits beside the page.
            SearchResults.DataContext = SearchViewModel.Instance;
            SearchPanelVisible = _navigationData.SplitMode;
        }

        private void LoadTopAppBarHandlers()
        {
            _topBarForBookViewControl.JournalButtonClicked += _topBarForBookViewControl_JournalButtonClicked;
            _topBarForBookViewControl.FlashCardsButtonClicked += _topBarForBookViewControl_FlashCardsButtonClicked;
            _topBarForBookViewControl.SyncButtonClicked += _topBarForBookViewControl_SyncButtonClicked;
            _topBarForBookViewControl.FindButtonClicked += _topBarForBookViewControl_SearchButtonClicked;
            _topBarForBookViewControl.ShareButtonClicked += _topBarForBookViewControl_ShareButtonClicked;
        }

        private void UnloadTopAppBarHandlers()
        {
            if (_topBarForBookViewControl == null)
            {
                return;
            }
            _topBarForBookViewControl.JournalButtonClicked -= _topBarForBookViewControl_JournalButtonClicked;
            _topBarForBookViewControl.FlashCardsButtonClicked -= _topBarForBookViewControl_FlashCardsButtonClicked;
            _topBarForBookViewControl.SyncButtonClicked -= _topBarForBookViewControl_SyncButtonClicked;
            _topBarForBookViewControl.FindButtonClicked -= _topBarForBookViewControl_SearchButtonClicked;
            _topBarForBookViewControl.ShareButtonClicked -= _topBarForBookViewControl_ShareButtonClicked;
        }

        private void LoadBottomBarHandlers()
        {
            _bottomBar.ScrubberValueChanged += _bottomBar_ScrubberValueChanged;
            _bottomBar.AddStickyNotePressed += _stickyNoteController.AddStickyButtonClick;
            _bottomBar.GoToPressed += _bottomBar_GoToPressed;
            _bottomBar.BookmarksPressed += _bottomBar_BookmarksPressed;
        }

        private void CleanBottomBarHandlers()
        {
            if (_bottomBar == null)
            {
                return;
            }
            _bottomBar.ScrubberValueChanged -= _bottomBar_ScrubberValueChanged;
            _bottomBar.AddStickyNotePressed -= _stickyNoteController.AddStickyButtonClick;
            _bottomBar.GoToPressed -= _bottomBar_GoToPressed;
            _bottomBar.BookmarksPressed -= _bottomBar_BookmarksPressed;
            _bottomBar.Searchs -= _bottomBar_Searchs;
            _bottomBar.HighlightFilterChanged -= _bottomBar_HighlightFilterChanged;
            _bottomBar.ClearHighlights -= _bottomBar_ClearHighlights;
        }

        private async void _bottomBar_ScrubberValueChanged(int pageNumber)
        {
            // The scrubber counts pages from 1.
            await GoToSelectedPage(new PageChangedEventArgs { CurrentPageNr = pageNumber - 1 });
        }

        private void _bottomBar_GoToPressed()
        {
            ShowReaderGoTo(TocSections.Toc);
        }

        private void _bottomBar_BookmarksPressed()
        {
            ShowReaderGoTo(TocSections.Bookmarks);
        }

        private void ShowReaderGoTo(TocSections section)
        {
            _readerGoToControl.Show(_bookInstance);
            _readerGoToControl.SetSection(section);
            _leftBarContent.Content = _readerGoToControl;
            _leftBar.Visibility = Visibility.Visible;
            HideAppBars();
        }

        private async void _readerGoToControl_SelectionChanged(object sender, PageChangedEventArgs e)
        {
            HideLeftBar();
            await GoToSelectedPage(e);
        }

        public void HideLeftBar()
        {
            _leftBar.Visibility = Visibility.Collapsed;
        }

        public void HideRightBar()
        {
            _app.MainWindow.HideRightBar();
        }

        private void HideAppBars()
        {
            _app.MainWindow.HideAppBars();
        }

        private void HidePagePopups()
        {
            HightlightContextMenu.IsOpen = false;
            GlossaryPopup.IsOpen = false;
            Maybe.Do(SLPop, p => p.Hide());
            Maybe.Do(_stickyNoteController, c => c.HidePopup());
            Maybe.Do(_zoomedImage, z => z.Hide());
            Maybe.Do(htmlLinkWindow, w => w.HideIt());
            HideLeftBar();
        }

        #endregion

        #region Rendering

        private async Task RenderPageOnSizeChanged()
        {
            if (_mPageProvider == null)
            {
                return;
            }
            _mPageProvider.UpdateSurfaceWidth((int)BgContainer.ActualWidth);
            await _mPageProvider.DisplaySurfaceChanged(null, false);
            await RenderPageKeepingScroll(_currentPage);
        }

        #endregion

        #region Sync and users

        private void Instance_SyncRequestCompleted(object o, BoolResultEventArgs args)
        {
            _isSyncing = false;
            Dispatcher.InvokeAsync(() =>
            {
                if (_source != null)
                {
                    _source.Cancel();
                    _source = null;
                }
                if (_shouldShowSyncPopup && args.Result)
                {
                    ToastHelper.DisplayTextToastWithHeaderAndBody(Strings.PDFViewerPage_LoadTopBar_Sync, Strings.PDFViewerPage_LoadTopBar_Sync_Success);
                }
                _shouldShowSyncPopup = false;
            });
        }

        private void RegistrationManagerGettingUserIdCompleted(object sender, OperationCompletedArgs args)
        {
            if (!args.Result || _bookInstance == null)
            {
                return;
            }
            Dispatcher.InvokeAsync(async () =>
            {
                // After sign in the reader shows the signed-in user's notes.
                _currentUser = DeviceUtils.UserId;
                UpdateAllManagers();
                await RefreshUIData();
            });
        }

        private void _topBarForBookViewControl_ShareButtonClicked()
        {
            if (!NetworkConnectionHelper.Instance.InternetConnectionIsOn)
            {
                ToastHelper.DisplayTextToastWithHeaderAndBody(Strings.NoConnectivityTitle, Strings.NoConnectivityContent);
                return;
            }
            if (!_app.RegistrationManager.IsSignedIn)
            {
                ToastHelper.DisplayTextToastWithHeaderAndBody(Strings.ShareLoginTitle, Strings.ShareLoginText);
                return;
            }
            if (BookModel.IsOOBE)
            {
                return;
            }
            if (pubSub == null)
            {
                pubSub = new PubSubPopup(BookModel.Title, BookModel.ProductId);
                pubSub.VisibleUgcTypeChaged += SwitchReaderContext;
            }
            pubSub.SelectUser(_currentUser);
            pubSub.Show(_topBarForBookViewControl);
        }

        #endregion

        #region Pointer

        private void RootContainerOnMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Presses on the page surface are handled there; this one is on the margins.
            if (_resizing || e.ChangedButton != MouseButton.Left)
            {
                return;
            }
            _frameworkElement = BgContainer;
            _dragStart = e.GetPosition(this);
            _pressPosition = e.GetPosition(BgContainer);
            _currentGesturePoints.Clear();
            _currentGesturePoints.Add(new GesturePoint(_pressPosition));
        }

        private void _leftBar_MouseDown_1(object sender, MouseButtonEventArgs e)
        {
            _sideBarFrameworkElement = _leftSidebarData;
            _frameworkElement = _leftSidebarData;
            _pressPosition = e.GetPosition(_leftSidebarData);
            _currentGesturePoints.Clear();
            _currentGesturePoints.Add(new GesturePoint(_pressPosition));
        }

        private void PageSurfaceMouseMove(object sender, MouseEventArgs e)
        {
            if (_frameworkElement == null || e.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }
            // Dragging a grabber resizes the highlight and the release commits it; another drag
            // across the page makes a highlight on release.
            var position = e.GetPosition(PageSurface);
            if (_highlightStarted && _grabberToUpdate != null)
            {
                _resizing = true;
                _grabberToUpdate.ShowAt(grabberContainer, position);
                _grabberController.CurrentGrabber = _grabberToUpdate;
                return;
            }
            if (_frameworkElement == PageSurface && !_highlightStarted && _features.IsActive(Features.Highlights)
                && (position - _pressPosition).Length > SystemParameters.MinimumHorizontalDragDistance)
            {
                _highlightStarted = true;
                _grabberToUpdate = null;
            }
            _currentGesturePoints.Add(new GesturePoint(e.GetPosition(_frameworkElement)));
        }

        private void RootContainerOnMouseLeave(object sender, MouseEventArgs e)
        {
            // A gesture that leaves the page is dropped.
            _gestureWatch.Reset();
            _gestureTimer.Stop();
            _currentGesturePoints.Clear();
            _frameworkElement = null;
            _sideBarFrameworkElement = null;
        }

        /// <summary>
        /// Turns the page the way the gesture went: a swipe to the right goes back a page, to the
        /// left forward, as a page is dragged.
        /// </summary>
        private Task ExecuteSwipe(MouseButtonEventArgs e, Point swipePointFrom = default(Point), Point swipePointTo = default(Point))
        {
            var swipe = GestureExtrapolator.GetSwipeDirection(_currentGesturePoints).FirstOrDefault();
            _currentGesturePoints.Clear();
            if (swipe != null)
            {
                _swipeInfo.SwipeDirection = swipe.Direction;
                if (swipe.Direction == SwipeDirect.Right)
                {
                    ButtonPreviousPageClick(this, e);
                }
                else if (swipe.Direction == SwipeDirect.Left)
                {
                    ButtonNextPageClick(this, e);
                }
                _swipeInfo.SwipeDirection = SwipeDirect.None;
            }
            return Task.FromResult(true);
        }

        /// <summary>
        /// A click on the page that is not a gesture shows the smart links whose region holds the
        /// point.
        /// </summary>
        private void ShowSmartLinksAt(Point surfacePoint)
        {
            if (slProvider == null || slProvider.AllLinks == null)
            {
                return;
            }
            var pagePoint = _mPageProvider.ConvertSurfaceToPageCoordinates((int)surfacePoint.X, (int)surfacePoint.Y);
            var links = slProvider.AllLinks.Where(l => l.Frame.Contains(new Point(pagePoint.Item1, pagePoint.Item2))).ToList();
            if (!links.Any())
            {
                return;
            }
            SLPop.ListSource = new System.Collections.ObjectModel.ObservableCollection<SmartLinkBaseObject>(links);
            SLPop.OriginPoint = PageSurface.TranslatePoint(surfacePoint, _app.MainWindow);
            SLPop.Show(_currentUser);
        }

        private void bntBookmark_Click_1(object sender, RoutedEventArgs e)
        {
            if (_bookmarksManager.IsPagedBookmarked)
            {
                _bookmarksManager.RemoveBookmarkFromDB();
                AnalyticsLogger.LogDeleteBookmark();
            }
            else
            {
                _bookmarksManager.AddBookmarkToDB();
                AnalyticsLogger.LogCreateBookmark();
            }
        }

        private void LeftBtn_Click_1(object sender, RoutedEventArgs e)
        {
            ButtonPreviousPageClick(sender, e);
        }

        private void RightBtn_Click_1(object sender, RoutedEventArgs e)
        {
            ButtonNextPageClick(sender, e);
        }

        private void BtnGoToOriginalSearchTermOnClick(object sender, RoutedEventArgs e)
        {
            SearchPanel_BackClicked(sender, e);
        }

        private void BtnEditSearchPanelOnClick(object sender, RoutedEventArgs e)
        {
            _searchPopupControl_ShowAllResults(sender, e);
        }

        #endregion

        #region Highlights

        /// <summary>
        /// Shows the grabbers at the ends of a highlight of the page and opens its menu there, with
        /// the page's smart links whose region meets the highlight.
        /// </summary>
        private void ShowHighlightMenu(NativeReader.Highlight highlight)
        {
            var bounds = _mPageProvider.GetHighlightCoordinates(highlight.highlightId);
            var topLeft = _mPageProvider.ConvertSurfaceToPageCoordinates((int)bounds.Item1.X, (int)bounds.Item1.Y);
            var bottomRight = _mPageProvider.ConvertSurfaceToPageCoordinates((int)bounds.Item2.X, (int)bounds.Item2.Y);
            var region = new Rect(new Point(topLeft.Item1, topLeft.Item2), new Point(bottomRight.Item1, bottomRight.Item2));
            HightlightContextMenu.SmartLinks.Clear();
            foreach (var link in (slProvider.AllLinks ?? new List<SmartLinkBaseObject>()).Where(l => l.Frame.IntersectsWith(region)))
            {
                HightlightContextMenu.SmartLinks.Add(link);
            }

            var ends = _mPageProvider.GetHighlightGrabberPositions(highlight.highlightId);
            leftGrabber.ShowAt(grabberContainer, ends.Item1);
            rightGrabber.ShowAt(grabberContainer, ends.Item2);
            var start = PageSurface.TranslatePoint(ends.Item1, BgContainer);
            var end = PageSurface.TranslatePoint(ends.Item2, BgContainer);
            HightlightContextMenu.ParentContainer = BgContainer;
            HightlightContextMenu.Highlight = highlight;
            HightlightContextMenu.HasStickyNote = _stickyNoteController.AssociatedStickyExists(highlight.highlightId);
            HightlightContextMenu.OriginPoint = start;
            HightlightContextMenu.GrabberPositions = new[] { (int)start.X, (int)start.Y, (int)end.X, (int)end.Y, (int)start.X, (int)start.Y };
            HightlightContextMenu.IsOpen = true;
        }

        private void FirstTimeHighlightInfo_OnFirstTimeHighlightInfoClosed(object sender, EventArgs e)
        {
            _firstTimeHighlightInfo.OnFirstTimeHighlightInfoClosed -= FirstTimeHighlightInfo_OnFirstTimeHighlightInfoClosed;
            MainWindow.Instance.HideModal(_firstTimeHighlightInfo);
            _firstTimeHighlightInfo = null;
        }

        private async void DeleteHighlight(int highlightId, bool associatedStickyExists)
        {
            if (associatedStickyExists)
            {
                _stickyNoteController.DeleteAssociatedSticky(highlightId);
            }
            _mPageProvider.DeleteHighlight(highlightId);
            await RefreshUIData();
        }

        private void HightlightContextMenu_ChangeColor(int highlightId, int colorType)
        {
            _mPageProvider.UpdateHighlightType(highlightId, colorType);
            _stickyNoteController.UpdateAssociatedStickyColor(highlightId, colorType);
        }

        private void HightlightContextMenu_AddStickyNote(int highlightId)
        {
            var start = _mPageProvider.GetHighlightStartPosition(highlightId);
            _stickyNoteController.AddSticky(highlightId, StickyColorModel.GetColorForType(HightlightContextMenu.Highlight.highlightType), start.Item1, start.Item2);
        }

        private void HightlightContextMenu_Search(HighlightContextMenuSearchType type)
        {
            var text = HightlightContextMenu.Highlight.text;
            switch (type)
            {
                case HighlightContextMenuSearchType.Book:
                    if (_searchPopupControl == null)
                    {
                        _searchPopupControl = new FacetedSearchPopup();
                        _searchPopupControl.AllResultsSelected += () => _searchPopupControl_ShowAllResults(_searchPopupControl, EventArgs.Empty);
                    }
                    _searchPopupControl.Show(text);
                    break;
                case HighlightContextMenuSearchType.Web:
                    ShowInLinkWindow(text, AppResources.Localized.Resources.SearchWebWithTermUri);
                    break;
                case HighlightContextMenuSearchType.Wikipedia:
                    ShowInLinkWindow(text, AppResources.Localized.Resources.WikipediaUri);
                    break;
            }
        }

        /// <summary>
        /// Opens the link window at the address for a term; the reader may save the page it ends
        /// on as a smart link of the term.
        /// </summary>
        private void ShowInLinkWindow(string term, string uriFormat)
        {
            htmlLinkWindow.LinkInfo = new ActiveLinkedRegionInfo { Term = term, Frame = Rect.Empty };
            htmlLinkWindow.Owner = Application.Current.MainWindow;
            htmlLinkWindow.Show(new Uri(string.Format(uriFormat, Uri.EscapeDataString(term))), false, true);
        }

        private async void HightlightContextMenu_Copied(NativeReader.Highlight highlight)
        {
            string isbn = ContentManagerStore.Instance.GetBookAttribute("isbn", BookModel.UniqueId);
            string user = _app.RegistrationManager.IsSignedIn
                ? string.Format(AppResourceManager.Instance.GetLocalizedString("CopyPaste_WatermarkUsernameFormat"), DeviceUtils.UserId)
                : AppResourceManager.Instance.GetLocalizedString("CopyPaste_UsernameToDisplayInWatermarkWhenNotSignedIn");
            // Refusals are told by the pipeline's own notices; a copy that passes is on the
            // clipboard with its watermark.
            await _copyController.TryCopy(CopyContent.From(BookModel, isbn, user, highlight.text), result => { });
        }

        #endregion

        #region Smart links

        private void InitSLPopovers()
        {
            if (SLPop == null)
            {
                SLPop = new SmartLinksPopover();
                SLPop.SmartLinksSelectionChanged += SLPop_SmartLinksSelectionChanged;
                SLPop.AddUserLink += SLPop_AddUserLink;
            }
            if (htmlLinkWindow == null)
            {
                htmlLinkWindow = new HtmlLinksWindow { HideOnClose = true };
                htmlLinkWindow.RefreshSmartLinks += HtmlLinksPopupRefreshSmartLinks;
            }
            htmlLinkWindow.SLProvider = slProvider;
        }

        private void SLPop_SmartLinksSelectionChanged(object sender, EventArgs e)
        {
            ProcessSmartLink(SLPop.SelectedObject);
        }

        private void SLPop_AddUserLink(SmartLinkBaseObject smartLink)
        {
            htmlLinkWindow.LinkInfo = new ActiveLinkedRegionInfo { Term = smartLink.Term, Frame = smartLink.Frame };
            htmlLinkWindow.Owner = Application.Current.MainWindow;
            htmlLinkWindow.Show(new Uri(string.Format(AppResources.Localized.Resources.SearchWebWithTermUri, Uri.EscapeDataString(smartLink.Term ?? string.Empty))), false, true);
        }

        private async void HtmlLinksPopupRefreshSmartLinks(object sender, EventArgs e)
        {
            await Dispatch(RefreshUIData);
        }

        private void ProcessGlossarySmartlink(SmartLinkBaseObject smartLinkBaseObject)
        {
            var glossary = (GlossarySmartLinkDAO)smartLinkBaseObject;
            AnalyticsLogger.LogOpenSmartlinkGlossary(glossary.Word, glossary.UserCreated);

            txtGlossaryTitle.Text = glossary.Word;
            txtGlossaryBody.Text = glossary.Definition;
            var hasPronunciation = !string.IsNullOrEmpty(glossary.Pronunciation);
            Pronunciation.Visibility = hasPronunciation ? Visibility.Visible : Visibility.Collapsed;
            glossaryMedia.Source = hasPronunciation ? new Uri(glossary.Pronunciation, UriKind.RelativeOrAbsolute) : null;
            GlossaryPopup.IsOpen = true;
        }

        private void Pronunciation_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            glossaryMedia.Stop();
            glossaryMedia.Play();
        }

        private void ProcessAssessmentSmartLink(AssessmentSmartLink assessmentSmartLink)
        {
            HandleLaunchForSmartLink(assessmentSmartLink);
        }

        /// <summary>
        /// Audio plays in the video window, which shrinks to its controls for a sound.
        /// </summary>
        private void ProcessAudioSmartlink(SmartLinkBaseObject smartLinkBaseObject)
        {
            var audio = (SmartLinkAudioDAO)smartLinkBaseObject;
            AnalyticsLogger.LogOpenSmartlinkAudio(audio.Url.ToString(), !audio.RelativeUrl.StartsWith("http"), audio.UserCreated);
            videoPlayerWindow.Show(audio.Url);
        }

        private Task ProcessWebSmartlink(SmartLinkBaseObject smartLinkBaseObject)
        {
            return HandleLaunchForSmartLink(smartLinkBaseObject);
        }

        /// <summary>
        /// The 3D viewer is not reachable from the reader: the link is only logged.
        /// </summary>
        private void Process3DSmartlink(SmartLinkBaseObject smartLinkBaseObject)
        {
            AnalyticsLogger.LogOpenSmartlink3D(smartLinkBaseObject.LinkId);
        }

        /// <summary>
        /// Opens a web link in the web viewer, where the reader can save the page as a smart link
        /// of the term or delete a saved one.
        /// </summary>
        private void NavigateToWebViewerForSmartLink(string url, SmartLinkBaseObject smartLinkBaseObject)
        {
            // Links of the book may carry the user's id.
            url = Regex.Replace(url, "@USER_ID@", DeviceUtils.UserId.ToString(), RegexOptions.IgnoreCase);
            var viewModel = new WebViewerViewModel(WebViewerFeature.BookReader, url, BookModel.Title)
            {
                ExtraData = smartLinkBaseObject,
                Subtitle = smartLinkBaseObject.Term,
            };
            viewModel.CanExecuteSaveCommandPredicate = CanWebViewerAddSmartLink;
            viewModel.CanExecuteDeleteCommandPredicate = CanWebViewerRemoveSmartLink;
            viewModel.FeatureInvoked += WebViewerViewModel_FeatureInvoked;
            viewModel.Closing += WebViewerViewModel_Closing;
            WebViewerPage.NavigateTo(viewModel);
        }

        private AnchorTermDAO UserLinkFor(WebViewerViewModel viewModel)
        {
            var link = viewModel.ExtraData as SmartLinkBaseObject;
            return link == null ? null : slProvider.GetAnchorTerm(BookModel.ProductId, _currentPage + 1, link.Term, viewModel.Uri);
        }

        private bool CanWebViewerAddSmartLink(WebViewerViewModel viewModel)
        {
            return viewModel.ExtraData is SmartLinkBaseObject && UserLinkFor(viewModel) == null;
        }

        private bool CanWebViewerRemoveSmartLink(WebViewerViewModel viewModel)
        {
            return UserLinkFor(viewModel) != null;
        }

        private void WebViewerViewModel_FeatureInvoked(WebViewerViewModel viewModel, WebViewerState state)
        {
            var link = viewModel.ExtraData as SmartLinkBaseObject;
            if (link == null)
            {
                return;
            }
            if (state.InvokedFeature == WebViewerFeature.Save)
            {
                slProvider.AddPageLink(state.Title, new Uri(state.Uri), link.Term, link.Frame);
            }
            else if (state.InvokedFeature == WebViewerFeature.Delete)
            {
                slProvider.DeleteUserGeneratedSmartLink(BookModel.ProductId, _currentPage + 1, link.Term, state.Uri);
            }
        }

        private void WebViewerViewModel_Closing(WebViewerViewModel viewModel, WebViewerState state)
        {
            viewModel.FeatureInvoked -= WebViewerViewModel_FeatureInvoked;
            viewModel.Closing -= WebViewerViewModel_Closing;
        }

        #endregion
    }
}

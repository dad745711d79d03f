/*
 * Shows one book page at a time, turns pages, and turns mouse presses, long presses, swipes and
 * taps into page turns, highlight edits and image zooms. Page_Loaded builds the book instance,
 * page image provider, bars and window and sync subscriptions; it must finish before RenderPage or
 * the gesture handlers run, since they all use _bookInstance and _mPageProvider. RenderPage allows
 * one render at a time: calls that arrive during a render leave their page in _desiredPage, and
 * the running call renders that page when it finishes. A press records _pressPosition, _dragStart
 * and _frameworkElement and starts the long-press watch. The mouse-up handler reads that state to
 * decide between editing a highlight, creating one, swiping or tapping, then clears it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Evvezo.Content.ViewModel;
using Misc;
using NativeReader;
using Evvezo.TextBooks.Common.Model;
using Evvezo.TextBooks.Controls;
using Evvezo.TextBooks.Helpers;
using DataViewModel;
using DataViewModel.Model;
using Evvezo.DataAccess.BookReader;
using Evvezo.Analytics;
using Evvezo.ContentDelivery.Sync;
using Evvezo.TextBooks.Reader.VideoPlayer;
using System.Windows.Automation;


#pragma warning disable 4014

namespace Evvezo.TextBooks.Reader
{
	/// <summary>
	/// Interaction logic for PDFViewerPage.xaml
	/// </summary>
	public partial class PDFViewerPage : System.Windows.Controls.Page, INotifyPropertyChanged
	{
		/// <summary>
		/// The bar shown in the main window's bottom area; LoadBottomBar replaces it and detaches
		/// the old instance's events first.
		/// </summary>
		private BookPageBottomBarControl _bottomBar;

        /// <summary>
        /// Awaits the book sync before fetching the book model, so the model read afterwards
        /// reflects what the sync pulled.
        /// </summary>
        private async void Page_Loaded(object sender, RoutedEventArgs e)
        {
            AnalyticsLogger.PushBookReaderAppSession(BookModel.ProductId, "Page");

            // A fresh token source on each load; RenderPage passes its token to every page image
            // request.
            _cancellationTokenSource = new CancellationTokenSource();
            await SyncManager.Instance.SyncBookIfNeeded(BookModel);
            _bookInstance = await BookBroker.Instance.BookModelForProductId(BookModel.ProductId);

            _zoomedImage = new ZoomedImagePopover(_bookInstance);
            videoPlayerWindow = new VideoPlayerWindow(progressWaiting);
            _features = FeatureSet.ForContext(PageType.BookReader, BookModel);

            // -1 means no page was chosen before the page loaded, so the book's last opened page
            // is restored.
            if (_currentPage == -1)
            {
                _currentPage = _bookInstance.GetLastOpenedPage();
            }

            // The provider is sized from the container's current width, so BgContainer must
            // already be laid out here.
            _mPageProvider = new Win7PageImageProvider(_bookInstance, BgContainer.ActualWidth)
            {
                CurrentUser = _currentUser
            };

            LoadManagers();

            // The stored default highlight type is parsed as an integer and used only when the
            // setting is present and not empty.
            string htype = CommonSettings.Instance.GetAppDataSettingsValue("default_highlight_type", true) as string;
            if (!String.IsNullOrEmpty(htype))
            {
                var dht = Int32.Parse(htype);
                _mPageProvider.SetDefaultHighlightType(dht);
            }

            
            await RenderPage(_currentPage);

            // A pending search term is applied once to the first rendered page and then cleared,
            // so later page loads do not repeat it.
            if (DataViewModel.SearchViewModel.Instance.CurrentSearchTerm != null)
            {
                _mPageProvider.HighlightSearchTerm(DataViewModel.SearchViewModel.Instance.CurrentSearchTerm);
                DataViewModel.SearchViewModel.Instance.CurrentSearchTerm = null;
            }

            LoadTopBar();
            LoadBottomBar();
            InitSLPopovers();

            // Each event is unsubscribed before subscribing, so a page that loads more than once
            // still gets each callback only once.
            Application.Current.MainWindow.SizeChanged -= MainWindowSizeChanged;
            Application.Current.MainWindow.SizeChanged += MainWindowSizeChanged;

            Application.Current.MainWindow.LocationChanged -= MainWindowOnLocationChanged;
            Application.Current.MainWindow.LocationChanged += MainWindowOnLocationChanged;

            Application.Current.MainWindow.StateChanged -= MainWindowOnStateChanged;
            Application.Current.MainWindow.StateChanged += MainWindowOnStateChanged;

            SyncManager.Instance.SyncRequestCompleded -= Instance_SyncRequestCompleted;
            SyncManager.Instance.SyncRequestCompleded += Instance_SyncRequestCompleted;

            SyncManager.Instance.SyncPullEventCompleted -= Instance_SyncPullEventCompleted;
			SyncManager.Instance.SyncPullEventCompleted += Instance_SyncPullEventCompleted;

            ((MainWindow)Application.Current.MainWindow).OnMainWindowKeyDown -= MainWindow_OnMainWindowKeyDown;
            ((MainWindow)Application.Current.MainWindow).OnMainWindowKeyDown += MainWindow_OnMainWindowKeyDown;

            // The scrubber is 1-based while _currentPage is 0-based, e.g. page index 0 shows as 1.
            if (_bottomBar != null)
            {
                _bottomBar.SetupScrubberValue(_currentPage + 1);
            }

            // The timer polls every 100 ms; with the 700 ms threshold in GestureTimerTick, a held
            // press is acted on within about 700 to 800 ms.
            _gestureTimer.Interval = TimeSpan.FromMilliseconds(100);
            _gestureTimer.Tick -= GestureTimerTick;
            _gestureTimer.Tick += GestureTimerTick;

            SetupViewForCurrentUser();

            // Focus goes to the scroll viewer, likely so keyboard input reaches the page content
            // after load.
            if(_pageScroll != null)
                _pageScroll.Focus();
        }

		private void MainWindow_OnMainWindowKeyDown(KeyEventArgs e)
		{
		    // MainWindow passes Left and Right on to the page, which turn the page.
		    if (e.Key == Key.Left)
		    {
		        PageLeft(this);
		    }
		    else if (e.Key == Key.Right)
		    {
		        PageRight(this);
		    }
		    else if (e.Key == Key.F12 && Keyboard.Modifiers == (ModifierKeys.Alt | ModifierKeys.Control | ModifierKeys.Shift))
		    {
                // The sync runs in the background and pushes this book's notes, highlights and
                // bookmarks.
                SyncManager.Instance.SyncBook(BookModel.ProductId);
            }
		}

        private async void Instance_SyncPullEventCompleted(object sender, Tuple<string, HashSet<Misc.Enumerations.UgcType>> e)
		{
            // Item1 is the product id and Item2 the set of content types the pull changed.
            Misc.LoggerFactory.Logger.LogDebug(string.Format("PDFViewerPage got a Pull from background sync, product: {0}, types: {1}", e.Item1, string.Join(",", e.Item2)));
	    	// Pull results for other books, or that changed nothing, are ignored.
	    	if (e.Item1 == BookModel.ProductId && e.Item2.Any())
			{
			    await Dispatch(RefreshUIData);
			}
		}

	    /// <summary>
	    /// Measures how long the current press has been held; restarted on a press away from the
	    /// grabbers and reset on mouse up.
	    /// </summary>
	    private readonly Stopwatch _gestureWatch = new Stopwatch();
        /// <summary>
        /// Polls _gestureWatch while a press is held; it stops itself once the threshold has
        /// passed.
        /// </summary>
        private readonly DispatcherTimer _gestureTimer = new DispatcherTimer();
        /// <summary>
        /// Does nothing until more than 700 ms have elapsed; then it checks the press once, turns
        /// the page if allowed, and stops both watch and timer.
        /// </summary>
        private void GestureTimerTick(object sender, EventArgs e)
        {
            var deltaTime = _gestureWatch.ElapsedMilliseconds;
            if (deltaTime > 700)
            {
                bool changePage = false;
                // A press counts only if it lies at least 20 px inside both edges of the pressed
                // element, e.g. on a 800 px wide container X = 10 fails (10 - 20 < 0) and X = 400
                // passes.
                if (_frameworkElement == BgContainer)
                {
                    if (_pressPosition.X - 20 >= 0 && _pressPosition.X + 20 <= BgContainer.ActualWidth)
                    {
                        changePage = true;
                    }
                }
                else if(_sideBarFrameworkElement == _leftSidebarData)
                {
                    if (_pressPosition.X - 20 >= 0 && _pressPosition.X + 20 <= _leftSidebarData.ActualWidth)
                    {
                        changePage = true;
                    }
                }
                else
                {
                    if (_pressPosition.X - 20 >= 0 && _pressPosition.X + 20 <= _rightSidebarData.ActualWidth)
                    {
                        changePage = true;
                    }
                }
                if (changePage)
                {
                    // The direction in _swipeInfo picks the turn: Right goes to the previous page,
                    // Left to the next, None turns nothing.
                    if (_swipeInfo.SwipeDirection == SwipeDirect.Right)
                    {
                        ButtonPreviousPageClick(null, null);
                    }
                    else if (_swipeInfo.SwipeDirection == SwipeDirect.Left)
                    {
                        ButtonNextPageClick(null, null);
                    }
                }
                _gestureWatch.Stop();
                _gestureTimer.Stop();
            }
        }

        private async void PageSurfaceOnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Presses during a window resize are ignored until the resize ends.
            if (_resizing)
            {
                return;
            }

            var position = Mouse.GetPosition(PageSurface);
            _pressPosition = position;
            // Marking the preview event handled keeps the press from routing further to elements
            // under the page surface.
            e.Handled = true;
            // A double-tap that DoubleTappedOnAnImage consumes ends the press here, before any
            // highlight or gesture state is set.
            if (await DoubleTappedOnAnImage(e, position))
            {
                return;
            }
            CleanPageArtifacts();
            //custom pushpins
            if (_features.IsActive(Features.Highlights))
            {
                if (e.ChangedButton == MouseButton.Left)
                {
                    // A press on either grabber starts editing the selected highlight instead of a
                    // new gesture.
                    if (leftGrabber.ContainsPoint(_pressPosition) ||
                        rightGrabber.ContainsPoint(_pressPosition))
                    {
                        _mPageProvider.EditHighlight();

                        //which pint was pressed? 
                        _changeHighlightStartPos = leftGrabber.ContainsPoint(_pressPosition);

                        //set the grabber to update depending on the pressed pushpin
                        _grabberToUpdate = _changeHighlightStartPos ? leftGrabber : rightGrabber;

                        _highlightStarted = true;
                    }
                    else
                    {
                        // Otherwise the long-press timing starts; the checks keep a second press
                        // from restarting a watch or timer already running.
                        if (!_gestureWatch.IsRunning)
                        {
                            _gestureWatch.Restart();
                        }

                        if (!_gestureTimer.IsEnabled)
                        {
                            _gestureTimer.Start();
                        }
                    }
                }
            }
            _grabberController.HideGrabbers();

            // _dragStart and _frameworkElement are read on mouse up to measure the drag and pick
            // the element the gesture belongs to.
            _dragStart = position;
            _pressPosition = _dragStart;
            _frameworkElement = PageSurface;
        }

	    /// <summary>
	    /// Returns true when the press was a left double click with the zoom feature on and was
	    /// consumed, including when no image lies under the point or zoom is disabled. It returns
	    /// false for any other press or when no zoomed image is produced, so the caller goes on
	    /// with normal handling.
	    /// </summary>
	    private async Task<bool> DoubleTappedOnAnImage(MouseButtonEventArgs e, Point position)
	    {
	        if (e.ChangedButton == MouseButton.Left && e.ClickCount == 2 && _features.IsActive(Features.DTap2Zoom))
	        {
	            _frameworkElement = PageSurface;
	            var image = _mPageProvider.GetTappedImage((int)position.X, (int)position.Y);
	            if (image == null)
	            {
	                return true;
	            }
	            if (_zoomedImage.IsDoubleTap2ZoomDisabled)
	            {
	                await _zoomedImage.ShowDt2ZDisabledMessage();
	                return true;
	            }
	            var zoomedImage = await _mPageProvider.GetImageAtPoint(image);
	            if (zoomedImage != null)
	            {
	                zoomedImage.AbsPageNumber += 1;
	                CleanPageArtifacts();

	                Misc.LoggerFactory.Logger.LogDebug("_zoomedImage.ShowImage");
	                _zoomedImage.ShowImage(zoomedImage);
                    return true;
	            }
	        }
	        return false;
	    }

        /// <summary>
        /// Closes any open sticky note (saving it) and page popups before the license check, so
        /// nothing from the old page stays on screen.
        /// </summary>
        private async Task RenderPage(int aPageNr, bool scroolToTop = true)
        {
            _stickyNoteController.SaveIfOpen();
            _stickyNoteController.Clear();
            _grabberController?.HideGrabbers();
            if (HightlightContextMenu != null)
            {
                HightlightContextMenu.IsOpen = false;
            }

            // The license check takes a 1-based page and can move or block the target; PageNo
            // comes back 1-based and becomes the 0-based _currentPage.
            var drmCheckExit = await _drmValidator.CheckLicenseNextPage(aPageNr + 1);

            if (drmCheckExit.ExitRequested)
            {
                Misc.LoggerFactory.Logger.LogInfo("No need to jump to the same page where we are now");
                return;
            }

            _currentPage = drmCheckExit.PageNo - 1;

            aPageNr = _currentPage;

            // If a render is running, this call only records its page and waits; the running call
            // renders the latest recorded page when it ends. E.g. quick clicks to pages 5, 6 and
            // 7: page 5 renders, 6 is stored then overwritten by 7, and page 7 renders next while
            // 6 is skipped.
            if (_currentRenderTask != null)
            {
                _desiredPage = aPageNr;
                await _currentRenderTask;
            }
            else
            {
                await AnalyticsLogger.PopPageSession();
                progressWaiting.Visibility = Visibility.Visible;
                // The render loop is stopped and all page images hidden so no old page shows while
                // the new image is requested.
                _mPageProvider.StopRenderingLoop();
                _mPageProvider.MakePagesImagesInvisible();

                var task = _mPageProvider.RequestImageForPage(aPageNr, _cancellationTokenSource.Token);
                _currentRenderTask = task;
                await _currentRenderTask;
                _currentRenderTask = null;

                // A page requested during the render wins: it is rendered by a recursive call and
                // the rest of this call, including the UI updates, is skipped.
                if (_desiredPage != -1)
                {
                    int desired = _desiredPage;
                    _desiredPage = -1;
                    await RenderPage(desired);
                    return;
                }
                if (scroolToTop)
                {
                    _pageScroll.ScrollToTop();
                }

                // PagesImageData is indexed by the 0-based page, so the provider must hold an
                // entry for aPageNr after the request completes.
                PageWidth = _mPageProvider.PagesImageData[aPageNr].PageWidth;
                PageHeight = _mPageProvider.PagesImageData[aPageNr].PageHeight;
                PageSurface.Source = _mPageProvider.PagesImageData[aPageNr].PageBrush;
                _mPageProvider.MakePageImageVisible(aPageNr);
                _mPageProvider.StartRenderingLoop();
                progressWaiting.Visibility = Visibility.Collapsed;

                highlightMagnifier.ImageData = _mPageProvider.PagesImageData[_currentPage];

                // Listeners get the 1-based page number.
                _pageChangedAction(null, new PageChangedEventArgs { CurrentPageNr = _currentPage + 1 });

                // The arrow buttons hide at the ends, e.g. with 10 pages index 0 hides the left
                // button and index 9 hides the right one.
                if (_currentPage > 0)
                {
                    LeftBtn.Visibility = Visibility.Visible;
                }
                else
                {
                    LeftBtn.Visibility = Visibility.Collapsed;
                }
                if (_currentPage < _bookInstance.NumberOfPages - 1)
                {
                    RightBtn.Visibility = Visibility.Visible;
                }
                else
                {
                    RightBtn.Visibility = Visibility.Collapsed;
                }
                var encChapter = _bookInstance.GetCurrentChapter(aPageNr + 1);
                // Trim drops the joining space when the label or section number is empty.
                AnalyticsLogger.PushPageSession(BookModel.ProductId, aPageNr + 1, (encChapter.ShortLabel + " " + encChapter.SectionTypeNumber).Trim());
                NavigationController.Instance.UpdateNavigationDataPageNo(aPageNr);
                // Saving the last opened page and syncing run on a pool thread and are not
                // awaited, so page turns do not wait on storage or network.
                Task.Run(() =>
                {
                    _bookInstance.SetLastOpenedPage(aPageNr);
                    SyncManager.Instance.SyncBookIfNeeded(BookModel);
                });
                _currentChapter = _bookInstance.GetCurrentChapter(aPageNr + 1);
                Maybe.Do(_topBarForBookViewControl,
                    viewControl => UpdateTopBarChapterTitle(viewControl));
            }
        }

        /// <summary>
        /// Same as RenderPage but keeps the current scroll offset instead of scrolling to the top.
        /// </summary>
        private async Task RenderPageKeepingScroll(int aPageNr)
        {
            await RenderPage(aPageNr, false);
        }

        /// <summary>
        /// The value of _resizing is kept before it is cleared, since the highlight branch uses it
        /// to decide between finishing a grabber edit and creating a new highlight.
        /// </summary>
        private async void MouseUpOnImagePageHandler(object sender, MouseButtonEventArgs e)
        {
            var wasReasizing = _resizing;
            _resizing = false;

            // With no pressed element or highlights turned off, the release only clears grabbers
            // and page artifacts.
            if (_frameworkElement == null || !_features.IsActive(Features.Highlights))
            {
                _grabberController.HideGrabbers();
                CleanPageArtifacts();
                return;
            }

            // _highlightStarted is set when a grabber was pressed, so this branch ends a highlight
            // edit.
            if (_highlightStarted)
            {
                ResetPageProviderGrabber();
                _highlightStarted = false;
                _currentGesturePoints.Clear();

                CleanPageArtifacts();

                if (wasReasizing)
                {
                    // Builds the highlight from the editor, moving the start or the end according
                    // to which grabber was pressed.
                    _mPageProvider.CreateHighlightFromEditor(_changeHighlightStartPos);
                    _frameworkElement = null;

                    // The first-highlight info dialog shows at most once: the setting is empty
                    // until the first time, then a date string is stored so later checks fail.
                    var age = CommonSettings.Instance.GetAppDataSettingsValue(Constants.FRIST_CLICK_HIGHLIGHT_INFO) as string;
                    if (_mPageProvider.IsLastHighlightInactive && _features.IsActive(Features.Highlights) &&
                        (!_zoomedImage.IsOpen && (string.IsNullOrWhiteSpace(age))))
                    {
                        CommonSettings.Instance.SetAppDataSettingsValue(Constants.FRIST_CLICK_HIGHLIGHT_INFO, DateTime.UtcNow.ToLongDateString());
                        MainWindow.Instance.SetModalBehind();
                        _firstTimeHighlightInfo = new FirstTimeHighlightInfo();
                        _firstTimeHighlightInfo.OnFirstTimeHighlightInfoClosed += FirstTimeHighlightInfo_OnFirstTimeHighlightInfoClosed;
                        MainWindow.Instance.ShowModal(_firstTimeHighlightInfo);
                    }
                }
                else if (_mPageProvider.AddNewHighlight(_pressPosition, e.GetPosition(PageSurface), CurrentMode))
                {
                    _frameworkElement = null;

                    var age = CommonSettings.Instance.GetAppDataSettingsValue(Constants.FRIST_CLICK_HIGHLIGHT_INFO) as string;
                    if (_mPageProvider.IsLastHighlightInactive && _features.IsActive(Features.Highlights) &&
                        (!_zoomedImage.IsOpen && (string.IsNullOrWhiteSpace(age))))
                    {
                        CommonSettings.Instance.SetAppDataSettingsValue(Constants.FRIST_CLICK_HIGHLIGHT_INFO, DateTime.UtcNow.ToLongDateString());
                        MainWindow.Instance.SetModalBehind();
                        _firstTimeHighlightInfo = new FirstTimeHighlightInfo();
                        _firstTimeHighlightInfo.OnFirstTimeHighlightInfoClosed += FirstTimeHighlightInfo_OnFirstTimeHighlightInfoClosed;
                        MainWindow.Instance.ShowModal(_firstTimeHighlightInfo);
                    }
                }
                else
                {
                    _frameworkElement = null;
                }
            }
            else
            {
                // An ordinary release ends any long-press timing, so GestureTimerTick cannot turn
                // the page afterwards.
                _gestureWatch.Reset();
                _gestureWatch.Stop();
                _gestureTimer.Stop();
                if (_frameworkElement == BgContainer && _features.CanSwipePage)
                {
                    _currentGesturePoints.Add(new GesturePoint(e.GetPosition(_frameworkElement)));
                    var swipe = GestureExtrapolator.GetSwipeDirection(_currentGesturePoints);
                    bool leftRight = false;
                    Point swipePointFrom = new Point();
                    Point swipePointTo = new Point();
                    // The conditions short-circuit in order, so AddNewHighlight runs only after a
                    // horizontal swipe moved more than 50 px right, ending above Y = 100 and
                    // starting left of X = 100; highlights are checked last.
                    if ((_currentGesturePoints.Count > 0) &&
                        (swipe.FirstOrDefault(p => p.Direction == SwipeDirect.Left) != null || swipe.FirstOrDefault(p => p.Direction == SwipeDirect.Right) != null)
                        && e.GetPosition(this).X - _dragStart.X > 50 && e.GetPosition(this).Y < 100 && _dragStart.X < 100
                        && _mPageProvider.AddNewHighlight(_pressPosition, e.GetPosition(this), 1)
                        && _features.IsActive(Features.Highlights))
                    {
                        leftRight = true;
                        var age = CommonSettings.Instance.GetAppDataSettingsValue(Constants.FRIST_CLICK_HIGHLIGHT_INFO) as string;
                        if (_mPageProvider.IsLastHighlightInactive && _features.IsActive(Features.Highlights) &&
                            (!_zoomedImage.IsOpen && (string.IsNullOrWhiteSpace(age))))
                        {
                            CommonSettings.Instance.SetAppDataSettingsValue(Constants.FRIST_CLICK_HIGHLIGHT_INFO, DateTime.UtcNow.ToLongDateString());
                            MainWindow.Instance.SetModalBehind();
                            _firstTimeHighlightInfo = new FirstTimeHighlightInfo();
                            _firstTimeHighlightInfo.OnFirstTimeHighlightInfoClosed += FirstTimeHighlightInfo_OnFirstTimeHighlightInfoClosed;
                            MainWindow.Instance.ShowModal(_firstTimeHighlightInfo);
                        }
                    }
                    else if ((swipe.FirstOrDefault(p => p.Direction == SwipeDirect.Left) != null || swipe.FirstOrDefault(p => p.Direction == SwipeDirect.Right) != null) && _swipeInfo.SwipeDirection == SwipeDirect.None)
                    {
                        leftRight = true;
                        // Both points are still at the origin here, so the block computes a
                        // default flip path across the page.
                        if (swipePointFrom == swipePointTo && swipePointFrom == new Point())
                        {
                            // Fits the page into the container by its Ratio (height over width)
                            // and centers it. E.g. a 1000 x 800 container and Ratio 1.5 give
                            // height 1500, clamped to 800 with width 533.3; the vertical margin is
                            // 0 and the horizontal one (1000 - 533.3) / 2 = 233.3.
                            var page = _mPageProvider.PagesImageData[_currentPage];
                            var widthImage = BgContainer.ActualWidth;
                            var heightImage = widthImage * page.Ratio;
                            if (heightImage > BgContainer.ActualHeight)
                            {
                                heightImage = BgContainer.ActualHeight;
                                widthImage = heightImage / page.Ratio;
                            }
                            heightImage = BgContainer.ActualHeight - heightImage;
                            if (heightImage > 0)
                            {
                                heightImage /= 2;
                            }
                            heightImage = Math.Abs(heightImage);
                            widthImage = BgContainer.ActualWidth - widthImage;
                            if (widthImage > 0)
                            {
                                widthImage /= 2;
                            }
                            else
                            {
                                widthImage = 0;
                            }
                            Misc.LoggerFactory.Logger.LogDebug("ebblHelper_OnEBLBSwipeFlip 2");
                            // The flip runs from the page's left edge at one third of its height
                            // to its right edge at two thirds.
                            swipePointFrom.X = widthImage;
                            swipePointFrom.Y = heightImage + page.PageHeight / 3;
                            swipePointTo.X = widthImage + page.PageWidth;
                            swipePointTo.Y = heightImage + page.PageHeight / 3 * 2;
                            Misc.LoggerFactory.Logger.LogDebug(string.Format("mEBLBHelper.StartSwipeFlip {0}, {1}, {2}", swipe[0].Direction, swipePointFrom, swipePointTo));
                        }
                    }
                    else if (_mPageProvider.AddNewHighlight(_pressPosition, e.GetPosition(this), CurrentMode))
                    {
                        var age = CommonSettings.Instance.GetAppDataSettingsValue(Constants.FRIST_CLICK_HIGHLIGHT_INFO) as string;
                        if (_mPageProvider.IsLastHighlightInactive && _features.IsActive(Features.Highlights) &&
                            (!_zoomedImage.IsOpen && (string.IsNullOrWhiteSpace(age))))
                        {
                            CommonSettings.Instance.SetAppDataSettingsValue(Constants.FRIST_CLICK_HIGHLIGHT_INFO, DateTime.UtcNow.ToLongDateString());
                            MainWindow.Instance.SetModalBehind();
                            _firstTimeHighlightInfo = new FirstTimeHighlightInfo();
                            _firstTimeHighlightInfo.OnFirstTimeHighlightInfoClosed += FirstTimeHighlightInfo_OnFirstTimeHighlightInfoClosed;
                            MainWindow.Instance.ShowModal(_firstTimeHighlightInfo);
                        }
                    }
                    if (leftRight)
                    {
                        // A swipe is started only when none is running, so a second release during
                        // a flip is ignored.
                        if (_swipeInfo.SwipeDirection == SwipeDirect.None)
                        {
                            await ExecuteSwipe(e, swipePointFrom, swipePointTo);
                        }
                    }
                    // The press position is reset after each container gesture.
                    _pressPosition = new Point();
                }
                else if (_frameworkElement == _leftSidebarData && _features.CanSwipePage)
                {
                    _currentGesturePoints.Add(new GesturePoint(e.GetPosition(_frameworkElement)));
                    var swipe = GestureExtrapolator.GetSwipeDirection(_currentGesturePoints);
                    // On the left sidebar only a horizontal swipe counts, and only when no swipe
                    // is already running.
                    if (_swipeInfo.SwipeDirection == SwipeDirect.None && (swipe.FirstOrDefault(p => p.Direction == SwipeDirect.Left) != null || swipe.FirstOrDefault(p => p.Direction == SwipeDirect.Right) != null))
                    {
                        await ExecuteSwipe(e);
                    }
                    _pressPosition = new Point();
                }
                else if (_frameworkElement == _rightSidebarData)
                {
                }
                else if (_frameworkElement == PageSurface)
                {
                    // A tap on a highlight selects it; elsewhere it shows the smart links there.
                    if (!_mPageProvider.SelectHighlightAt(e.GetPosition(PageSurface)))
                    {
                        ShowSmartLinksAt(e.GetPosition(PageSurface));
                    }
                }
                // Both element fields are cleared so the next press starts from a clean state.
                _sideBarFrameworkElement = null;
                _frameworkElement = null;
            }
        }

		// Click handlers
		private async void ButtonPreviousPageClick(object sender, EventArgs e)
		{
			// Stops at the first page; clearing the source removes the old image while the new one
			// renders.
			if (_currentPage > 0)
			{
				HidePagePopups();
				PageSurface.Source = null;
				_currentPage -= 1;
				await RenderPage(_currentPage);
			}
		}

		private async void ButtonNextPageClick(object sender, EventArgs e)
		{
			// Stops at the last page, NumberOfPages - 1 as a 0-based index.
			if (_currentPage < _bookInstance.NumberOfPages - 1)
			{
				HidePagePopups();
				PageSurface.Source = null;
				_currentPage += 1;
				await RenderPage(_currentPage);
			}
		}

		private void LoadTopBar()
		{
			// The bar goes into the main window's top bar, as the journal's does.

			if (_topBarForBookViewControl != null)
				UnloadTopAppBarHandlers();
			// The chapter label is passed only when a current chapter is known.
			_topBarForBookViewControl = new TopBarForBookViewControl(BookModel.Title, Misc.Maybe.With(_currentChapter, x => x.LongLabel));
			_topBarForBookViewControl.Initialize(PageType.BookReader, _features);
			LoadTopAppBarHandlers();
			ApplicationShell.Instance.MainWindow.ShowInTopBar(_topBarForBookViewControl);
		}

		private void LoadBottomBar()
		{
			// The old bar's events are detached so a bar that is no longer shown does not call
			// back into this page.
			if (_bottomBar != null)
			{
				_bottomBar.Searchs -= _bottomBar_Searchs;
				_bottomBar.HighlightFilterChanged -= _bottomBar_HighlightFilterChanged;
				_bottomBar.ClearHighlights -= _bottomBar_ClearHighlights;
			}

			_bottomBar = new BookPageBottomBarControl(_bookInstance, _currentPage + 1);
			_bottomBar.ClearHighlights -= _bottomBar_ClearHighlights;
			_bottomBar.ClearHighlights += _bottomBar_ClearHighlights;
			_bottomBar.Searchs += _bottomBar_Searchs;
			_bottomBar.HighlightFilterChanged += _bottomBar_HighlightFilterChanged;
			LoadBottomBarHandlers();
			ApplicationShell.Instance.MainWindow.ShowInBottomBar(_bottomBar);
		}

		/// <summary>
		/// Rebuilds the bottom bar's annotation list for the chosen filter; only the chapter filter
		/// fills it, so None and the color filter pass an empty list.
		/// </summary>
		private void _bottomBar_HighlightFilterChanged(HighlightFilterChangedEventArgs args)
		{
			List<NativeReader.Highlight> highlights = new List<NativeReader.Highlight>();
			switch (args._filterType)
			{
				case HighlightFilterType.None:
					break;
				case HighlightFilterType.ChapterFilter:
					highlights = _bookInstance.GetHighlightsFromChapter(args.ChapterSection.Id);
					break;
				case HighlightFilterType.ColorFilter:
					// The color filter lists matching pages on the bar instead of individual
					// highlights.
					var filteredPages = _bookInstance.GetHighlightPageNumbersForColor(args.Color);
					var pages = new Misc.RangeObservableCollection<NavigationPage>();
					foreach (var page in filteredPages)
					{
						pages.Add(new NavigationPage(_bookInstance, page));
					}
					_bottomBar.SetHighlights(pages);

					break;
			}
			// Highlights are shown ordered by page number.
			highlights = highlights.OrderBy(h => h.PageNumber).ToList();

			var ummapped = new RangeObservableCollection<ImmutableHighlight>();
			foreach (var highlight in highlights)
			{
				var uh = new ImmutableHighlight(highlight, null);
				ummapped.Add(uh);
			}

			_bottomBar.ModifyAnnotations(ummapped);
		}

		/// <summary>
		/// Refreshes the page data before rebuilding the bar's markers, so the markers reflect the
		/// cleared highlights, then plays the removal sound.
		/// </summary>
		private async void _bottomBar_ClearHighlights(object obj)
		{
			await Dispatch(RefreshUIData);
			await Dispatch(() => _bottomBar?.RebuildMarkers());
			SoundPlayer.PlayRemoveHighlightSound();
		}

		private void _bottomBar_Searchs(object sender, SearchEventArgs e)
		{
			// The text is lowercased and split on spaces with empty parts dropped, e.g. "Cell
			// Division" becomes "cell" and "division".
			if (!string.IsNullOrWhiteSpace(e._searchText))
			{
				_mPageProvider.HighlightSearchTerm(
                    e._searchText.ToLower().Split(new[] { ' ' },
                    StringSplitOptions.RemoveEmptyEntries));
			}
			else
			{
				// Blank text removes search highlights from the current page only.
				_mPageProvider.RemovePageSearchTermHiglights(_currentPage);
			}
		}

		/// <summary>
		/// Resets every on-page editing aid: hands the grabber back, removes both grabbers, cancels
		/// an open highlight edit, hides the magnifier and clears pushpins.
		/// </summary>
		private void CleanPageArtifacts()
		{
			ResetPageProviderGrabber();
			RemoveGrabberFromCanvas(leftGrabber);
			RemoveGrabberFromCanvas(rightGrabber);
			_mPageProvider.CancelEditHighlight();

			highlightMagnifier.Visibility = Visibility.Collapsed;
			pushpinsCanvas.Children.Clear();

			// Removes all attached buttons
			if (grabberContainer != null)
			{
				// Removes the left grabber and every child after it, e.g. children a, b,
				// leftGrabber, c, d leave a, b.
				int indx = grabberContainer.Children.IndexOf(leftGrabber);
				if (indx != -1)
				{
					grabberContainer.Children.RemoveRange(indx, grabberContainer.Children.Count - indx);

					// for safety only
					int firstIndex = grabberContainer.Children.IndexOf(leftGrabber);
					if (firstIndex != -1)
						grabberContainer.Children.RemoveAt(firstIndex);
				}
			}
		}

		/// <summary>
		/// Only a grabber whose visual parent is a Canvas is removed and hidden; any other grabber
		/// is left as it is.
		/// </summary>
		private void RemoveGrabberFromCanvas(HightlightGrabberControl grabber)
		{
			Canvas parentOfPushpinLeft = VisualTreeHelper.GetParent(grabber) as Canvas;
			if (parentOfPushpinLeft != null)
			{
				parentOfPushpinLeft.Children.Remove(grabber);
				grabber.Visibility = Visibility.Collapsed;
			}
		}

		/// <summary>
		/// Moves the controller's grabber to the page provider and clears the controller's
		/// reference; with no grabber it does nothing.
		/// </summary>
		private void ResetPageProviderGrabber()
		{
			if (_grabberController.CurrentGrabber != null)
			{
				_mPageProvider.CurrentGrabber = _grabberController.CurrentGrabber;
				_grabberController.CurrentGrabber = null;
			}
		}

		public void MainWindowOnStateChanged(object sender, EventArgs e)
		{
        }

		/// <summary>
		/// Keeps the zoomed image popup aligned with the window as it moves.
		/// </summary>
		public void MainWindowOnLocationChanged(object sender, EventArgs e)
		{
			_zoomedImage.PositionPopup();
		}

		/// <summary>
		/// Any size change drops grabbers and highlight edits, since their positions were computed
		/// for the old layout.
		/// </summary>
		public void MainWindowSizeChanged(object sender, SizeChangedEventArgs e)
		{
			CleanPageArtifacts();

			// The page is rendered again once no resize has come for a while (ResizeTimerTick).
			_resizing = true;
			// Stopping before starting restarts the interval, so each size event pushes the end of
			// the resize further back.
			_resizeTmr.Stop();
			_resizeTmr.Start();
			if (_topBarForBookViewControl != null)
				UpdateTopBarChapterTitle(_topBarForBookViewControl);
		}
		
        /// <summary>
        /// The page render in progress, or null when none is running; RenderPage sets and clears
        /// it.
        /// </summary>
        private Task _currentRenderTask = null;
		/// <summary>
		/// Page requested while a render was running; -1 means none is pending.
		/// </summary>
		private int _desiredPage = -1;

		#region Property Changed Stuff

		/// <summary>
		/// Raises the event through the dispatcher, so it may be called from any thread and
		/// handlers run on the UI thread.
		/// </summary>
		protected virtual void RaisePropertyChanged(string propertyName)
		{
			Dispatcher.BeginInvoke(new Action(() =>
			{
				if(PropertyChanged != null)
				    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}));
		}

		#endregion

		/// <summary>
		/// Keyboard and button page turns share these bounds checks; the current page is changed
		/// before rendering.
		/// </summary>
		private async void PageLeft(object sender)
		{
			if (_currentPage > 0)
			{
				HidePagePopups();
				PageSurface.Source = null;
				_currentPage--;
				await RenderPage(_currentPage, true);
			}
		}

		private async void PageRight(object sender)
		{
			if (_currentPage < _bookInstance.NumberOfPages - 1)
			{
				HidePagePopups();
				PageSurface.Source = null;
				_currentPage++;
				await RenderPage(_currentPage, true);
			}
		}

		/// <summary>
		/// These handlers only forward their events to the shared page turn methods.
		/// </summary>
		private void PageLeft_FB2LabsEvent(object sender, MouseButtonEventArgs e)
		{
			PageLeft(sender);
		}

		private void PageLeft_EBL_BookDirectorEvent(object sender, EventArgs e)
		{
			PageLeft(sender);
		}

		private void PageRight_FB2LabsEvent(object sender, MouseButtonEventArgs e)
		{
			PageRight(sender);
		}

		private void PageRight_EBL_BookDirectorEvent(object sender, EventArgs e)
		{
			PageRight(sender);
		}

		private void HomeButton_Checked(object sender, RoutedEventArgs e)
		{
		}
	}
}

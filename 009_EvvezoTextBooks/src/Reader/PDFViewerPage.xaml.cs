namespace Evvezo.TextBooks.Reader
{
	using System;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;
	using System.Windows;
	using System.Windows.Input;
	using System.Linq;
	using System.Threading.Tasks;
	using System.ComponentModel;
	using System.Windows.Threading;
	using Evvezo.Analytics;
	using Evvezo.Common.ExtensionMethods;
	using Evvezo.ContentDelivery.Sync;
	using Evvezo.ContentDelivery.Sync.Pull;
	using Evvezo.ContentDelivery.Sync.PushService.Item;
	using Evvezo.Content.ViewModel;
	using Evvezo.DataAccess.BookReader;
	using Evvezo.DataAccess.Properties;
	using Evvezo.ImageSupport.Providers;
	using Evvezo.ImageSupport.Settings;
	using Evvezo.Reader;
	using Evvezo.SDKLogWrapper;
	using Evvezo.Storage.DataAccess;
	using Evvezo.TextBooks.Controls;
	using Evvezo.TextBooks.Controls.InterLinks;
	using Evvezo.TextBooks.ErrorReport;
	using Evvezo.TextBooks.ExtractHighlight;
	using Evvezo.TextBooks.Helpers;
	using Evvezo.TextBooks.Reader.AnnotationFramework;
	using Evvezo.TextBooks.Reader.HtmlLinks;
	using Evvezo.TextBooks.Reader.Interaction;
	using Evvezo.TextBooks.Reader.MediaProvider;
	using Evvezo.TextBooks.Reader.Notes;
	using Evvezo.TextBooks.Reader.SearchOnPage;
	using Evvezo.TextBooks.Reader.Sticky_Notes;
	using Evvezo.TextBooks.Reader.Support;
	using Evvezo.TextBooks.Reader.SmartLinks;
	using Evvezo.TextBooks.Reader.Video;
	using Evvezo.TextBooks.Reader.VideoPlayer;
	using Evvezo.TextBooks.UIDelegates;
	using Evvezo.TextBooks.UserSettings;
	using DataViewModel;
	using DataViewModel.Model;
	using Evvezo.TextBooks.View;
	using Evvezo.TextBooks.Popups;
	using Evvezo.TextBooks.Reader.Highlights;
	using IPagedResource = Evvezo.DataAccess.BookReader.IPagedResource;
	using Evvezo.ApplicationContext;

	public partial class PDFViewerPage : Page, INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		private BookInstance GetBookInstance()
		{
			return _bookInstance;
		}

		private int GetCurrentPage()
		{
			return _currentPage;
		}

		protected virtual void OnPropertyChanged(string propertyName)
		{
			// The local copy keeps an unsubscribe between the null check and the call from causing
			// a null invocation.
			var handler = PropertyChanged;

			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		private void _bookmarksManager_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only the IsPagedBookmarked change updates the toggle; other properties are ignored.
			if (e.PropertyName == "IsPagedBookmarked")
				bntBookmark.IsChecked = _bookmarksManager.IsPagedBookmarked;
		}

		private async void SaveAndCleanPageResources(object sender, RoutedEventArgs e)
		{
			// The open sticky note is saved before resources are cleaned so its text is kept.
			_stickyNoteController.SaveIfOpen();
			await CleanPageResources();
		}

		private async void RenderPageOnChapter()
		{
			// Caps the render width at 1100: a 1400-wide window gives 1100, a 900-wide window
			// gives 900.
			int targetSurfaceWidth = (int) Math.Min(1100d, Application.Current.MainWindow.ActualWidth);
			// _currentPage must be a valid index into PagesImageData.
			var isZoomRatio = _mPageProvider.PagesImageData[_currentPage].PageWidth >= 1100;
			// Re-rendering is skipped only when both the page and the window reach the 1100 cap.
			// For example, a 1200-wide page in a 1300-wide window already renders at 1100, while
			// an 800-wide page always re-renders.
			bool isLargeEnough = isZoomRatio && !(targetSurfaceWidth < 1100);

			if (!isLargeEnough)
			{
				_mPageProvider.UpdateSurfaceWidth(targetSurfaceWidth);
				await _mPageProvider.DisplaySurfaceChanged(null, false);
				await RenderPage(_currentPage);
			}
		}

		private void UpdateTopBarChapterTitle(TopBarForBookViewControl c)
		{
			c.ChapterTitle = Misc.Maybe.With(_currentChapter, x => x.LongLabel);
		}

		private bool CourseContainsCurrentBook(CourseModel course)
		{
			// Returns false when the course has no books.
			return course.Books.Any(book => book.ProductId == _bookInstance.ProductId);
		}

		public void InitializeComponent()
		{
			if (_contentLoaded)
			{
				return;
			}
			_contentLoaded = true;

			RootContainer = new Grid();
			RootContainer.MouseUp += RootContainer_OnMouseLeftButtonUp;

			BgContainer = new Grid();
			_pageScroll = new ScrollViewer();

			var pageGrid = new Grid();
			PageSurface = new Image();
			dockedStickiesCanvas = new Canvas();
			leftGrabber = new HighlightGrabber();
			rightGrabber = new HighlightGrabber();
			highlightMagnifier = new HighlightMagnifier();
			pageGrid.Children.Add(PageSurface);
			pageGrid.Children.Add(dockedStickiesCanvas);
			pageGrid.Children.Add(leftGrabber);
			pageGrid.Children.Add(rightGrabber);
			pageGrid.Children.Add(highlightMagnifier);
			_pageScroll.Content = pageGrid;
			BgContainer.Children.Add(_pageScroll);

			bntBookmark = new ToggleButton();
			bntBookmark.Click += bntBookmark_Click_1;
			LeftBtn = new Button();
			LeftBtn.Click += LeftBtn_Click_1;
			RightBtn = new Button();
			RightBtn.Click += RightBtn_Click_1;
			BgContainer.Children.Add(bntBookmark);
			BgContainer.Children.Add(LeftBtn);
			BgContainer.Children.Add(RightBtn);

			_leftBar = new Grid();
			_leftBar.MouseDown += _leftBar_MouseDown_1;
			_leftBarContent = new ContentControl();
			_leftBar.Children.Add(_leftBarContent);

			HightlightContextMenu = new HighlightContextMenu();

			GlossaryPopup = new Popup();
			var glossaryPanel = new StackPanel();
			txtGlossaryTitle = new TextBlock();
			Pronunciation = new Canvas();
			txtGlossaryBody = new TextBlock();
			glossaryMedia = new MediaElement();
			glossaryPanel.Children.Add(txtGlossaryTitle);
			glossaryPanel.Children.Add(Pronunciation);
			glossaryPanel.Children.Add(txtGlossaryBody);
			glossaryPanel.Children.Add(glossaryMedia);
			GlossaryPopup.Child = glossaryPanel;

			progressWaiting = new ProgressBar();

			SearchResultsContainer = new Grid();
			var btnGoToOriginalSearchTerm = new Button();
			btnGoToOriginalSearchTerm.Click += BtnGoToOriginalSearchTermOnClick;
			var btnEditSearchPanel = new Button();
			btnEditSearchPanel.Click += BtnEditSearchPanelOnClick;
			var btnCloseSearchPanel = new Button();
			btnCloseSearchPanel.Click += CloseSearchPanelButton_OnClick;
			SearchResults = new SearchResultsViewControl();
			SearchResultsContainer.Children.Add(btnGoToOriginalSearchTerm);
			SearchResultsContainer.Children.Add(btnEditSearchPanel);
			SearchResultsContainer.Children.Add(btnCloseSearchPanel);
			SearchResultsContainer.Children.Add(SearchResults);

			RootContainer.Children.Add(BgContainer);
			RootContainer.Children.Add(_leftBar);
			RootContainer.Children.Add(HightlightContextMenu);
			RootContainer.Children.Add(GlossaryPopup);
			RootContainer.Children.Add(progressWaiting);
			RootContainer.Children.Add(SearchResultsContainer);

			Content = RootContainer;
		}
		
		private void RootContainer_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			// A mouse-up anywhere in the page hides the video and link windows.
			if (videoPlayerWindow != null)
				videoPlayerWindow.Hide();

			if (htmlLinkWindow != null)
				htmlLinkWindow.HideIt();
		}

		private async void MainWindowSizeChanged(object sender, SizeChangedEventArgs e)
		{
			// _resizing is cleared only after the render finishes.
			_resizeTmr.Stop();
			await RenderPageOnSizeChanged();
			_resizing = false;
		}

		private async Task ScheduleRenderPageOnChapter()
		{
			// The await ends when RenderPageOnChapter reaches its first await, because it is async
			// void. It does not wait for the page render to finish.
			await Dispatcher.BeginInvoke((Action) RenderPageOnChapter, DispatcherPriority.Render, new object[0]);
		}

		private async void CleanEnvironmentAndNavigateAway2()
		{
			await CleanPageResources();
		}

		private async Task CleanEnvironmentAndNavigateAway3()
		{
			// With KeepAlive off, WPF navigation does not keep this page instance in the journal.
			KeepAlive = false;
			//Log show book close
			AnalyticsLogger.PopPageSession();
			AnalyticsLogger.PopBookReaderAppSession();

			// These singletons outlive the page, so every handler is removed to let the page be
			// collected after it closes.
			NavigationController.Instance.Navigated -= InstanceNavigated;
			NavigationController.Instance.Closing -= ApplicationExit;
			NavigationController.Instance.Navigating -= NavigationServiceNavigating;

			SyncManager.Instance.SyncPullEventCompleted -= Instance_SyncPullEventCompleted;
			SyncManager.Instance.SyncRequestCompleded -= Instance_SyncRequestCompleted;

			Application.Current.MainWindow.SizeChanged -= MainWindowSizeChanged;
			Application.Current.MainWindow.LocationChanged -= MainWindowOnLocationChanged;
			Application.Current.MainWindow.StateChanged -= MainWindowOnStateChanged;

			PageSurface.MouseDown -= PageSurfaceMouseDown;
			PageSurface.MouseMove -= PageSurfaceMouseMove;
			RootContainer.MouseUp -= PageSurfaceMouseUp;

			RootContainer.MouseLeave -= RootContainerOnMouseLeave;
			RootContainer.MouseDown -= RootContainerOnMouseDown;

			if (SLPop != null)
			{
				SLPop.SmartLinksSelectionChanged -= SLPop_SmartLinksSelectionChanged;
				SLPop.AddUserLink -= SLPop_AddUserLink;
				SLPop = null;
			}

			if (htmlLinkWindow != null)
			{
				htmlLinkWindow.Close();
				htmlLinkWindow.RefreshSmartLinks -= HtmlLinksPopupRefreshSmartLinks;
				htmlLinkWindow.Dispose();
				htmlLinkWindow = null;
			}

			videoPlayerWindow.Clean();
			videoPlayerWindow = null;

			if (_app != null)
			{
				_app.RegistrationManager.GettingUserIdCompleted -= RegistrationManagerGettingUserIdCompleted;
			}

			if (_readerGoToControl != null)
			{
				_readerGoToControl.SelectionChanged -= _readerGoToControl_SelectionChanged;
				_readerGoToControl.Cleanup();
			}

			_bookmarksManager.PropertyChanged -= _bookmarksManager_PropertyChanged;

			CleanBottomBarHandlers();
			UnloadTopAppBarHandlers();

			((MainWindow) Application.Current.MainWindow).OnMainWindowKeyDown -= MainWindow_OnMainWindowKeyDown;
			Application.Current.MainWindow.SizeChanged -= MainWindowSizeChanged;

			// Waits for any render still in flight so it never runs against the provider disposed
			// just below.
			if (null != _currentRenderTask)
			{
				await _currentRenderTask;
			}

			if (null != _mPageProvider)
			{
				_mPageProvider.Dispose();
				_mPageProvider = null;
			}

			if (null != _zoomedImage)
			{
				_zoomedImage.Hide();
			}

			_app = null;
		}
	}
}

/*
 * Part of a WPF page that shows a book as rendered page images. It mirrors bookmark state into the
 * toolbar, re-renders the current page when the window or page is narrower than 1100, and tears
 * the page down when leaving. Resize renders are deferred through a timer, and chapter renders
 * through the dispatcher at Render priority. Teardown unhooks handlers from navigation, sync, the
 * main window and popups, then waits for any render still running before it disposes the page
 * provider.
 */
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
	using Evvezo.ContentDelivery.Sync;
	using Evvezo.ContentDelivery.Sync.Pull;
	using Evvezo.Content.ViewModel;
	using Evvezo.DataAccess.BookReader;
	using Evvezo.TextBooks.Controls;
	using Evvezo.TextBooks.Helpers;
	using Evvezo.TextBooks.Reader.HtmlLinks;
	using Evvezo.TextBooks.Reader.SmartLinks;
	using Evvezo.TextBooks.Reader.VideoPlayer;
	using Evvezo.TextBooks.UIDelegates;
	using DataViewModel;
	using DataViewModel.Model;
	using Evvezo.TextBooks.View;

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
			var handler = PropertyChanged;

			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		private void _bookmarksManager_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only the IsPagedBookmarked property is copied to the bookmark toggle; all other
			// property changes are ignored.
			if (e.PropertyName == "IsPagedBookmarked")
				bntBookmark.IsChecked = _bookmarksManager.IsPagedBookmarked;
		}

		private async void SaveAndCleanPageResources(object sender, RoutedEventArgs e)
		{
			// An open sticky note is saved first, so its text is stored before the page resources
			// are released.
			_stickyNoteController.SaveIfOpen();
			await CleanPageResources();
		}

		private async void RenderPageOnChapter()
		{
			// The surface width is capped at 1100. Example: a window 900 wide gives a target of
			// 900.
			int targetSurfaceWidth = (int) Math.Min(1100d, Application.Current.MainWindow.ActualWidth);
			var isZoomRatio = _mPageProvider.PagesImageData[_currentPage].PageWidth >= 1100;
			// The re-render is skipped only when both the current page image and the target width
			// are at least 1100. In the 900 example the page is not large enough, so the surface
			// is resized to 900 and the page is rendered again.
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
			// Matching is by ProductId; a course with no books gives false.
			return course.Books.Any(book => book.ProductId == _bookInstance.ProductId);
		}

		private void RootContainer_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			// A click anywhere on the root container hides the video and link popups, if they
			// exist.
			if (videoPlayerWindow != null)
				videoPlayerWindow.Hide();

			if (htmlLinkWindow != null)
				htmlLinkWindow.HideIt();
		}

		private async void ResizeTimerTick(object sender, EventArgs e)
		{
			// The timer is stopped first, so each tick renders only once. _resizing is cleared
			// only after the awaited render finishes.
			_resizeTmr.Stop();
			await RenderPageOnSizeChanged();
			_resizing = false;
		}

		private async Task ScheduleRenderPageOnChapter()
		{
			// Queued at Render priority so that it runs after pending layout work. Because
			// RenderPageOnChapter is async void, this await ends at that method's first await, not
			// when rendering is complete.
			await Dispatcher.BeginInvoke((Action) RenderPageOnChapter, DispatcherPriority.Render, new object[0]);
		}

		private async void CleanEnvironmentAndNavigateAway2()
		{
			await CleanPageResources();
		}

		private async Task CleanEnvironmentAndNavigateAway3()
		{
			// With KeepAlive false, navigation does not keep this page instance alive after it is
			// left.
			KeepAlive = false;
			//Log show book close
			AnalyticsLogger.PopPageSession();
			AnalyticsLogger.PopBookReaderAppSession();

			// Every handler subscribed on shared singletons is removed here, so these long-lived
			// objects do not keep calling or holding the closed page.
			NavigationController.Instance.Navigated -= InstanceNavigated;
			NavigationController.Instance.Closing -= ApplicationExit;
			NavigationController.Instance.Navigating -= NavigationServiceNavigating;

			SyncManager.Instance.SyncPullEventCompleted -= Instance_SyncPullEventCompleted;
			SyncManager.Instance.SyncRequestCompleded -= Instance_SyncRequestCompleted;

			Application.Current.MainWindow.SizeChanged -= MainWindowSizeChanged;
			Application.Current.MainWindow.LocationChanged -= MainWindowOnLocationChanged;
			Application.Current.MainWindow.StateChanged -= MainWindowOnStateChanged;

			PageSurface.PreviewMouseDown -= PageSurfaceOnPreviewMouseDown;
			PageSurface.MouseMove -= PageSurfaceMouseMove;
			RootContainer.MouseUp -= MouseUpOnImagePageHandler;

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
				// HideOnClose is turned off before Close, so the window really closes before it is
				// disposed.
				htmlLinkWindow.HideOnClose = false;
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

			// The in-flight render is awaited before the provider is disposed, so rendering never
			// runs on a disposed provider.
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

			// _app is cleared last, after its registration handler has been removed.
			_app = null;
		}
	}
}

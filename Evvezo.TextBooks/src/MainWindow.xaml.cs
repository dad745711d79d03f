/*
 * Hosts the application's main window: it restores and saves the window bounds, wires template
 * parts, app bars and popups, and reacts to navigation, sign-in, PDF import and book download
 * events. OnApplyTemplate looks up the template parts first. On Loaded, appShell_DatabaseLoaded
 * runs CompleteControlsInitialization, which navigates to the main page, and every Navigated event
 * then rebuilds the bars and overlays. Download updates enter a locked list through
 * AddBookDataToModel, and a 500 ms dispatcher timer drains that list into the data view model.
 * Confirmation requests go into a BufferBlock, and a consumer loop started on Loaded shows them
 * one at a time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using System.Windows.Threading;
using DataViewModel;
using Evvezo.Analytics;
using Evvezo.DataAccess;
using Evvezo.TextBooks.Common;
using Evvezo.TextBooks.Controls;
using Evvezo.TextBooks.Helpers;
using Evvezo.TextBooks.View;
using Evvezo.TextBooks.View.Registration;
using System.Linq;
using System.IO;
using Evvezo.ContentDelivery.Model;
using Evvezo.ContentDelivery.Registration;
using Misc;
using Evvezo.TextBooks.UIDelegates;
using ContentDelivery.DeviceIngestion;

namespace Evvezo.TextBooks
{
	public partial class MainWindow : NavigationWindow, INotifyPropertyChanged
	{
		#region Properties
		public delegate void AppBarEventHandler();
		/// <summary>
		/// Pause in milliseconds after one confirmation popup finishes and before the consumer loop
		/// shows the next queued one.
		/// </summary>
		private const int ConfirmationPopupDelayInDisplay = 200;

		public event AppBarEventHandler AppBarsOpening;

		public event AppBarEventHandler AppBarsClosing;

		/// <summary>
		/// Raised from OnPreviewKeyDown only for Left and Right, before child controls get the key.
		/// </summary>
		public event OnKeyDownHandler OnMainWindowKeyDown;

		private readonly ApplicationShell appShell;

		private string _statusText = null;
		/// <summary>
		/// Raises PropertyChanged on every set, even when the value is the same, so bindings on the
		/// window refresh.
		/// </summary>
		public string StatusText
		{
			get { return _statusText; }
			set
			{
				_statusText = value;
				NotifyPropertyChanged("StatusText");
			}
		}
		public AssetsManager AssetsManager
		{
			get
			{
				return AssetsManager.Instance;
			}
		}

		public Grid MainGrid
		{
			get { return _mainGrid; }
		}

		/// <summary>
		/// The program's main window.
		/// </summary>
		public static MainWindow Instance
		{
			// The cast throws InvalidCastException if the application's main window is not a
			// MainWindow.
			get { return (MainWindow)Application.Current.MainWindow; }
		}

		/// <summary>
		/// Translucent black dimming layer: alpha 0x99 is 153 of 255, about 60 percent opacity. It
		/// is added to the main grid only while a modal is shown.
		/// </summary>
		private readonly Border _modalBehind = new Border
		{
			Background = new SolidColorBrush(Color.FromArgb(0x99, 0, 0, 0))
		};

		/// <summary>
		/// Dims the window behind the modal that ShowModal shows next.
		/// </summary>
		public void SetModalBehind()
		{
			// The Parent check keeps the layer from being added twice. Call this before ShowModal,
			// because later Grid children with the same ZIndex draw on top, so the modal lands
			// above the dimming.
			if (_modalBehind.Parent == null)
				_mainGrid.Children.Add(_modalBehind);
		}

		/// <summary>
		/// Shows a control over the whole window until HideModal takes it away with the dimming.
		/// </summary>
		public void ShowModal(UIElement modal)
		{
			_mainGrid.Children.Add(modal);
		}

		/// <summary>
		/// Removes the modal and the dimming layer together. Removing an element that is not a
		/// child does nothing.
		/// </summary>
		public void HideModal(UIElement modal)
		{
			_mainGrid.Children.Remove(modal);
			_mainGrid.Children.Remove(_modalBehind);
		}

		public Controls.DeletePopup DeletePopup
		{
			get { return _deletePopup; }
			set { _deletePopup = value; }
		}

		public Controls.RenamePopup RenamePopup
		{
			get { return _renameTermPopup; }
			set { _renameTermPopup = value; }
		}

		public Controls.EditPopup EditPopup
		{
			get { return _editPopup; }
			set { _editPopup = value; }
		}

		/// <summary>
		/// Drives UpdateBooksTimerTick every 500 ms once StartUpdatesTimer runs. The tick stops the
		/// timer while it works and restarts it at the end, so ticks never overlap.
		/// </summary>
		private DispatcherTimer updateBooksTimer = new DispatcherTimer();

		public AppDataViewModel dataSource = AppDataViewModel.Instance;
		private Controls.AddCoursePopup _coursePopup;
		private Controls.AddTermPopup _termPopup;
		private Controls.RenamePopup _renameTermPopup;
		private Controls.DeletePopup _deletePopup;
		private Controls.EditPopup _editPopup;
		private Controls.ConfirmationPopup _confirmationPopup;
		private Button _backButton;
		/// <summary>
		/// True while the top and bottom bars are expanded. ShowAppBars and HideAppBars check it so
		/// their storyboards do not restart.
		/// </summary>
		public bool AreAppBarsOpen = false;

		/// <summary>
		/// Set by NavigationService_Navigated on hub and course pages. appShell_DatabaseLoaded
		/// reads it after app initialization to decide whether to show the sign-in overlay.
		/// </summary>
		private bool _showSignIn = false;
		private SettingsPanelUserControl appSettingsControl;
		private LogsVisualizer _logsVisualizer;
		/// <summary>
		/// Set by the log window's Closed event so the next Ctrl+Oem3 press creates a fresh window
		/// instead of reusing a closed one.
		/// </summary>
		private bool _logsVisualizerClosed;

		// Main Grid
		private Grid _mainGrid;
		// Top Bar Grid
		private Grid _topBar;
		// Bottom Bar Grid
		private Grid _bottomBar;
		// Right Bar Grid
		private Grid _rightBar;
		/// <summary>
		/// Tracks whether the right settings bar is expanded. ShowRightBar and HideRightBar only
		/// animate when it changes.
		/// </summary>
		private bool _showRightBar;

		private ContentControl _topBarContent;
		private Border _bottomBarContentBorder;
		private ContentControl _bottomBarContent;
		private ContentControl _rightBarContent;
		public Grid SignIn;
		public Grid EvvezoLogo;
		private Border SignInBorder;

		private Storyboard TopBarExpand = null;
		private Storyboard BottomBarExpand = null;
		private Storyboard TopBarCollapse = null;
		private Storyboard BottomBarCollapse = null;
		/// <summary>
		/// Starts at MinValue, so the first cover download always counts as more than five minutes
		/// after the last one.
		/// </summary>
		DateTime m_timeWhenLastBookDownloaded = DateTime.MinValue;
		/// <summary>
		/// Pending download updates from AddBookDataToModel, guarded by _locker. The timer tick
		/// swaps them out under the lock and processes the copy.
		/// </summary>
		private readonly List<BookData> _booksToUpdate = new List<BookData>();
		private readonly object _locker = new object();
		private readonly List<BookModel> _bookModelsToUpdate = new List<BookModel>();
		private readonly object _lockeModels = new object();
		private readonly DispatcherTimer TimerSignInCheck = new DispatcherTimer();
		/// <summary>
		/// Token passed to the cover-download toasts.
		/// </summary>
		private readonly CancellationTokenSource _cancellationSourceForToastWindow = new CancellationTokenSource();
		private Controls.WrongClockPopup _wrongClockPopup;


		#endregion

		#region Constructors
		public MainWindow(ApplicationShell appShell)
		{
			// DataContext is set before InitializeComponent so the XAML bindings to StatusText
			// resolve against the window itself.
			DataContext = this;
			InitializeComponent();
			this.appShell = appShell;

			var primaryScreenBounds = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea;
			var restoredTop = CommonSettings.Instance.GetAppDataSettingsValue("window_top", true) as double?;
			var restoredLeft = CommonSettings.Instance.GetAppDataSettingsValue("window_left", true) as double?;
			var restoredHeight = CommonSettings.Instance.GetAppDataSettingsValue("window_height", true) as double?;
			var restoredWidth = CommonSettings.Instance.GetAppDataSettingsValue("window_width", true) as double?;

			// The saved bounds are used only when all four values exist and the window's bottom
			// and right edges fit the primary working area. For example, top 100 and height 900
			// give 1000, which passes on a working area 1040 high but fails on one 960 high.
			// Otherwise the window fills the working area from 0,0.
			var isRecoveredSizeValid = restoredTop.HasValue
				&& restoredLeft.HasValue
				&& restoredHeight.HasValue
				&& restoredWidth.HasValue
				&& restoredTop + restoredHeight <= primaryScreenBounds.Height
				&& restoredLeft + restoredWidth <= primaryScreenBounds.Width;

			if (isRecoveredSizeValid)
			{
				Left = restoredLeft.Value;
				Top = restoredTop.Value;
				Width = restoredWidth.Value;
				Height = restoredHeight.Value;
			}
			else
			{
				Left = 0;
				Top = 0;
				Width = primaryScreenBounds.Width;
				Height = primaryScreenBounds.Height;
			}

			MinHeight = 500;
			MinWidth = 700;

			Unloaded += MainWindow_Unloaded;
			Closing += MainWindow_Closing;
			BookViewModel.Instance.PropertyChanged += BookViewModel_PropertyChanged;
			// Most initialization waits for Loaded, because it needs the template parts that
			// OnApplyTemplate looks up.
			Loaded += appShell_DatabaseLoaded;
			appShell.ImportUserPdf += AppShellOnImportUserPdf;

			Loaded += (sender, args) => ConfirmationPopupRequestsConsumer();

			ToastHelper.OnBookToastPressed += ToastHelper_OnBookToastPressed;

			MouseLeftButtonUp += UIElement_OnMouseUp;
			// The trailing true (handledEventsToo) means these handlers still run when a child
			// control has already marked the mouse or key event as handled.
			AddHandler(MouseRightButtonUpEvent, new RoutedEventHandler(MainContent_OnMouseRightButtonUp), true);
			AddHandler(KeyUpEvent, new KeyEventHandler(MainContent_OnKeyUp), true);

			// With these gestures cleared, the keyboard cannot trigger journal back or refresh.
			// Back navigation goes through BtnBack_OnClick.
			NavigationCommands.BrowseBack.InputGestures.Clear();
			NavigationCommands.Refresh.InputGestures.Clear();
			appShell.FeaturesUpdated += appShell_FeaturesUpdated;
		}

		void appShell_FeaturesUpdated()
		{
			// This can only keep or hide the sign-in overlay. It never shows it. Before the
			// window's template is applied there is no overlay yet.
			if (SignIn != null)
			{
				SignIn.Visibility = SignIn.Visibility == Visibility.Visible && appShell.FeaturesContainer.IsSignInFeatureEnabled
						? Visibility.Visible
						: Visibility.Collapsed;
			}
		}

		/// <summary>
		/// Finds the first loaded book whose ProductId matches the toast, opens it through the
		/// jacket actions, and then brings the main window to the front. If no book matches,
		/// bookModel is null.
		/// </summary>
		private async void ToastHelper_OnBookToastPressed(string productId)
		{
			BookModel bookModel = DataViewModel.AppDataViewModel.Instance.Books.FirstOrDefault(b =>
			{
				return b.ProductId == productId;
			});
			await new Evvezo.TextBooks.Common.Win7BookJacketActions(this.appShell)
				.GoToBook(bookModel);
			WindowExtensions.ShowAndFocus(this.appShell.MainWindow);
		}

		/// <summary>
		/// Stores the picked path and a default title (the file name without extension) in the data
		/// source, then asks for a title. ImportPdf_OnClosing checks the title and
		/// ImportPdf_OnClose does the import.
		/// </summary>
		private void AppShellOnImportUserPdf(string filePath)
		{
			dataSource.ImportedPdfPath = filePath;
			dataSource.ImportedPdfTitle = System.IO.Path.GetFileNameWithoutExtension(filePath);
			EditPopup
				.WithTitle(AppResources.Localized.Strings.RenameBookPopupTitle)
				.WithConfirmation(AppResources.Localized.Strings.EditPopup_OK)
				.WithCancellation(AppResources.Localized.Strings.EditPopup_Cancel)
				.WithValue(dataSource.ImportedPdfTitle)
				.OnClose(ImportPdf_OnClose)
				.OnClosing(ImportPdf_OnClosing)
				.Show();
		}

		/// <summary>
		/// Generates the product id from the file and looks it up in the custom store. An id above
		/// 0 means the PDF is already stored, so only its title changes. Otherwise the file is
		/// imported as a new book. In both cases a completion toast follows and the My Stuff panel
		/// opens.
		/// </summary>
		private async void ImportPdf_OnClose()
		{
			var bookTitle = EditPopup.Value;
			var filePath = dataSource.ImportedPdfPath;
			string productId = await IngestionUtils.GenerateProductId(filePath);
			var foundId = CustomDataStore.Instance.GetIdByProductId(productId);

			if (foundId > 0)
			{
				//book exists and we just need to update the name

				await this.RenamePdfFile(filePath, bookTitle);
			}
			else
			{
				// add book

				await this.ImportPdfFile(filePath, bookTitle);
			}

			ToastHelper.DisplayTextToastWithHeaderAndBody(AppResources.Localized.Strings.ImportPdfImportMessageTitle, AppResources.Localized.Strings.ImportPdfImportCompletedMessageBody);
			this.ShowMyStuffPanel();

		}

		/// <summary>
		/// Cancelling Closing keeps the popup open. It stays open when the title exactly matches
		/// (case-sensitive) an existing book title, or when it is null or whitespace. If both
		/// checks fire, the empty-title subtitle is set last and is the one shown.
		/// </summary>
		private void ImportPdf_OnClosing(object sender, CancelEventArgs e)
		{
			var bookTitle = EditPopup.Value;
			var canEdit = false;
			if (dataSource.Books.Any(book => { return book.Title.Equals(bookTitle); }))
			{
				canEdit = true;
				EditPopup.WithSubtitle(AppResources.Localized.Strings.ImportPdfAlreadyImportedMessageBody);
			}

			if (string.IsNullOrWhiteSpace(bookTitle))
			{
				canEdit = true;
				EditPopup.WithSubtitle(AppResources.Localized.Strings.ImportPdfBookTitelCannotBeEmptyMessageBody);
			}

			e.Cancel = canEdit;
		}

		private async Task ImportPdfFile(string filePath, string bookTitle)
		{
			var bookModel = await ImportPdfManager.Instance.ImportPdfFile(filePath, bookTitle);

			if (bookModel != null)
			{
				// Awaiting the DispatcherOperation makes the method finish only after the book has
				// been added to the bound collection on the UI thread. A null model from the
				// import adds nothing.
				await Dispatcher.BeginInvoke(new Action(() =>
				{
					dataSource.Books.Add(bookModel);
				}));
			}
		}

		/// <summary>
		/// The stored file is renamed first. Then the loaded book with the same generated product
		/// id gets the new title so the UI updates without a reload.
		/// </summary>
		private async Task RenamePdfFile(string filePath, string newBookTitle)
		{
			await ImportPdfManager.Instance.RenamePdfFile(filePath, newBookTitle);

			string productId = await IngestionUtils.GenerateProductId(filePath);
			var bookModel = dataSource.Books.FirstOrDefault(book => book.ProductId.Equals(productId));
			if (bookModel != null)
			{
				bookModel.Title = newBookTitle;
			}
		}

		/// <summary>
		/// Keeps the window title in step with the open book, and falls back to the localized app
		/// title when no book is open.
		/// </summary>
		private void BookViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "Book")
			{
				if (BookViewModel.Instance.Book != null)
				{
					Title = BookViewModel.Instance.Book.Title;
				}
				else
				{
					Title = AppResources.Localized.Strings.MainWindow_Title;
				}
			}
		}
		/// <summary>
		/// Unhooks both timers and sign-in before saving. The top, left, height and width saved
		/// here are what the constructor reads back on the next start.
		/// </summary>
		private void MainWindow_Closing(object sender, CancelEventArgs e)
		{
			TimerSignInCheck.Tick -= TimerSignInCheckOnTick;
			if (TimerSignInCheck.IsEnabled)
			{ TimerSignInCheck.Stop(); }
			updateBooksTimer.Tick -= UpdateBooksTimerTick;
			updateBooksTimer.Stop();
			if (appShell.RegistrationManager != null)
			{
				appShell.RegistrationManager.SignInCompleted -= RegistrationManager_SignInCompleted;
			}

			// save current window position & size for next time
			var currentBookIdString = Maybe.Return(BookViewModel.Instance.Book, b => b.UniqueId.ToString(), "-1");
			var currentBookString = Maybe.Return(BookViewModel.Instance.Book, b => b.ProductId, "-1");
			CommonSettings.Instance.SetAppDataSettingsValue("window_top", Top, true);
			CommonSettings.Instance.SetAppDataSettingsValue("window_left", Left, true);
			CommonSettings.Instance.SetAppDataSettingsValue("window_height", Height, true);
			CommonSettings.Instance.SetAppDataSettingsValue("window_width", Width, true);
			CommonSettings.Instance.SetAppDataSettingsValue("current_book_id", currentBookIdString, true);
			LoggerFactory.Logger.LogInfo(string.Format("MainWindow closing: saving current_book_id as id={0}, productId={1}", currentBookIdString, currentBookString));
		}

		/// <summary>
		/// Hooks navigation events (removing each first so a repeat call does not
		/// double-subscribe), navigates to the main page, and binds the popups named in the main
		/// grid. A popup whose name is missing stays null and is skipped. Any failure is logged and
		/// rethrown.
		/// </summary>
		void CompleteControlsInitialization()
		{
			try
			{
				// set up navigation from Controls not bound to ContentPresenter

				NavigationController.Instance.Navigated -= NavigationService_Navigated;
				NavigationController.Instance.Navigated += NavigationService_Navigated;
				NavigationController.Instance.Navigating -= NavigationService_Navigating;
				NavigationController.Instance.Navigating += NavigationService_Navigating;
				NavigationController.Instance.SetNavigationWindow(this);
				NavigationController.Instance.NavigateTo(PageType.MainPage, null);

				_coursePopup = _mainGrid.FindName("ctrlAddCourse") as AddCoursePopup;
				_termPopup = _mainGrid.FindName("ctrlAddTerm") as AddTermPopup;
				_renameTermPopup = _mainGrid.FindName("ctrlRenameTerm") as RenamePopup;
				_deletePopup = _mainGrid.FindName("ctrlDelete") as DeletePopup;
				_editPopup = _mainGrid.FindName("ctrlEdit") as EditPopup;
				_wrongClockPopup = _mainGrid.FindName("ctrlWrongClock") as WrongClockPopup;
				_confirmationPopup = _mainGrid.FindName("ctrlConfirmation") as ConfirmationPopup;

				if (_coursePopup != null) { _coursePopup.DataContext = DataViewModel.AppDataViewModel.Instance; }
				if (_termPopup != null) { _termPopup.DataContext = DataViewModel.AppDataViewModel.Instance; }
				if (_renameTermPopup != null) { _renameTermPopup.DataContext = DataViewModel.AppDataViewModel.Instance; }
				if (_deletePopup != null) { _deletePopup.DataContext = DataViewModel.AppDataViewModel.Instance; }
				if (_wrongClockPopup != null) { _wrongClockPopup.DataContext = DataViewModel.AppDataViewModel.Instance; }
				if (_confirmationPopup != null) { _confirmationPopup.DataContext = DataViewModel.AppDataViewModel.Instance; }

				if (_confirmationPopup != null)
				{ _confirmationPopup.DataContext = DataViewModel.AppDataViewModel.Instance; }


				StartUpdatesTimer();
			}
			catch (Exception ex)
			{
				LoggerFactory.Logger.LogError(ex);
				throw;
			}
		}

		void MainWindow_Unloaded(object sender, RoutedEventArgs e)
		{
			BookViewModel.Instance.PropertyChanged -= BookViewModel_PropertyChanged;
			appShell.ImportUserPdf -= AppShellOnImportUserPdf;
			NavigationService.Navigated -= NavigationService_Navigated;
			NavigationService.Navigating -= NavigationService_Navigating;
			this.KeyDown -= MainWindow_KeyDown;
			CleanupBottomBarListeners();
		}

		public void CleanupBottomBarListeners()
		{
			// Does nothing when the bottom bar holds no BottomAppBar. Otherwise it releases the
			// bar's listeners and the My Stuff subscription added in SetupBottomAppBar or
			// ShowInBottomBar.
			var b = _bottomBarContent.Content as BottomAppBar;
			if (b == null) { return; }

			b.Cleanup();
			b.CleanupListeners(this);
			b.OnShowMyStuff -= bar_OnShowMyStuff;
		}

		/// <summary>
		/// Safe to call on every navigation. The IsEnabled check keeps the interval and
		/// subscription unchanged while the timer runs, and the -= before += keeps a single Tick
		/// handler.
		/// </summary>
		void StartUpdatesTimer()
		{
			if (updateBooksTimer.IsEnabled == true) { return; }

			updateBooksTimer.Tick -= UpdateBooksTimerTick;
			updateBooksTimer.Tick += UpdateBooksTimerTick;
			updateBooksTimer.Interval = TimeSpan.FromMilliseconds(500);
			updateBooksTimer.Start();
		}

		void NavigationService_Navigating(object sender, NavigatingCancelEventArgs e)
		{
			// Back and forward navigations that reach the window's own navigation service are
			// cancelled.
			if (e.NavigationMode == NavigationMode.Back || e.NavigationMode == NavigationMode.Forward)
			{
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Runs after each page change. It refreshes back-button visibility, then clears both bars
		/// before choosing a layout. Hub and courses pages hide the top bar, get a fresh bottom
		/// bar, and show the logo and allow sign-in. Other pages hide the logo and sign-in and park
		/// the top bar 100 units above view unless the bars are open. Search results also hide the
		/// top bar.
		/// </summary>
		void NavigationService_Navigated(object sender, NavigationEventArgs e)
		{
			_backButton.Visibility = NavigationService.CanGoBack ? Visibility.Visible : Visibility.Collapsed;

			LoadAppBars();
			ClearTopBar();
			ClearBottomBar();

			if (e.Content is HubPage || e.Content is Evvezo.TextBooks.View.CoursesPage)
			{
				this.SuppressTopBarVisibility();

				AnalyticsLogger.PopBookReaderAppSession();

				this.SetupBottomAppBar();

				_showSignIn = true;
				EvvezoLogo.Visibility = Visibility.Visible;
			}
			else
			{
				SignIn.Visibility = Visibility.Collapsed;
				EvvezoLogo.Visibility = Visibility.Collapsed;

				Maybe.Do(_topBar, b =>
				{
					b.Visibility = Visibility.Visible;
					if (!AreAppBarsOpen)
					{
						// A top margin of -100 moves the bar out of view until the expand
						// storyboard brings it in.
						b.Margin = new Thickness(0, -100, 0, 0);
					}
				});
			}

			if (e.Content is Evvezo.TextBooks.View.SearchResultsPage)
			{
				this.SuppressTopBarVisibility();
			}

			StartUpdatesTimer();

			TimerSignInCheck.Tick -= TimerSignInCheckOnTick;
			TimerSignInCheck.Tick += TimerSignInCheckOnTick;
			TimerSignInCheck.Interval = TimeSpan.FromSeconds(2);
			if (!TimerSignInCheck.IsEnabled)
			{
				TimerSignInCheck.Start();
			}
		}

		private void SetupBottomAppBar()
		{
			// A new bar is built for each hub or course page. ClearBottomBar, called just before
			// in NavigationService_Navigated, has already released the old bar's listeners.
			var bar = new BottomAppBar();
			bar.SetupListeners(this);
			bar.OnShowMyStuff += bar_OnShowMyStuff;
			bar.ManageTermSelectionVisibility = Visibility.Visible;
			bar.ManageCourseSelectionVisibility = Visibility.Collapsed;
			bar.DeleteTermVisibility = Visibility.Visible;
			bar.RenameTermVisibility = Visibility.Visible;
			_bottomBarContent.Content = bar;
		}

		private void SuppressTopBarVisibility()
		{
			Maybe.Do(_topBar, b =>
			{
				b.Visibility = Visibility.Collapsed;
				b.Margin = new Thickness(0, -100, 0, 0);
			});
		}

		/// <summary>
		/// Every 2 seconds, while the sign-in overlay is visible, recolors its border: opaque red
		/// when DeviceUtils.OAuthCallValid is false, dark blue-grey otherwise.
		/// </summary>
		void TimerSignInCheckOnTick(object sender, EventArgs eventArgs)
		{
			if (SignIn != null && SignIn.Visibility == Visibility.Visible && SignInBorder != null)
			{
				var color = DeviceUtils.OAuthCallValid
								? Color.FromArgb(255, 29, 49, 59)
								: Color.FromArgb(255, 255, 0, 0);
				var brush = new SolidColorBrush(color);
				SignInBorder.Background = brush;
			}
		}

		void bar_OnShowMyStuff(bool show)
		{
			// 250 is the expanded height for the My Stuff panel. 70 is the collapsed height that
			// ClearBottomBar also restores.
			if (_bottomBarContentBorder != null)
				_bottomBarContentBorder.Height = show ? 250 : 70;
		}

		void btnBack_Loaded_1(object sender, RoutedEventArgs e)
		{
			_backButton = sender as Button;
		}
		#endregion

		#region Event Handlers
		/// <summary>
		/// Loaded handler. The settings panel is created only once, when the right bar is still
		/// empty. Sign-in visibility is decided only after CompleteAppInitialization finishes, and
		/// only if a hub or courses page has set _showSignIn. KeyDown is hooked last, so the log
		/// shortcut works only after initialization.
		/// </summary>
		private async void appShell_DatabaseLoaded(object o, RoutedEventArgs routedEventArgs)
		{
			CompleteControlsInitialization();

			if (_rightBarContent.Content == null)
			{
				appSettingsControl = new SettingsPanelUserControl();
				appSettingsControl.RegisterCompleted += AppSettingsControl_RegisterCompleted;
				_rightBarContent.Content = appSettingsControl;
				appSettingsControl.ShowSettings();
			}

			if (appShell.RegistrationManager != null)
			{
				appShell.RegistrationManager.SignInCompleted -= RegistrationManager_SignInCompleted;
				appShell.RegistrationManager.SignInCompleted += RegistrationManager_SignInCompleted;
			}

			await (Application.Current as ApplicationShell).CompleteAppInitialization();

			if (_showSignIn && SignIn != null)
			{
				SignIn.Visibility = appShell.RegistrationManager != null && appShell.RegistrationManager.IsSignedIn
					? Visibility.Collapsed
					: Visibility.Visible;
			}

			KeyDown += MainWindow_KeyDown;
		}

		private void AppSettingsControl_RegisterCompleted(object sender, EventArgs e)
		{
			HideAppBars();
		}

		void MainWindow_KeyDown(object sender, KeyEventArgs e)
		{
			// Ctrl plus the Oem3 key opens the log window, only when the LogWindowEnabled setting
			// holds non-blank text and no open log window exists.
			if (e.Key == Key.Oem3 && Keyboard.Modifiers.HasFlag(ModifierKeys.Control))
			{
				var s = CommonSettings.Instance.GetAppDataSettingsValue("LogWindowEnabled") as string;
				if (!string.IsNullOrWhiteSpace(s))
				{
					if (_logsVisualizer == null || _logsVisualizerClosed)
					{
						LoggerFactory.Logger.LogDebug(@"Show analytics.");
						_logsVisualizerClosed = false;
						_logsVisualizer = new LogsVisualizer();
						_logsVisualizer.Show();
						_logsVisualizer.Closed += (x, y) => _logsVisualizerClosed = true;
					}
				}
			}
		}

		/// <summary>
		/// Drains both pending lists under their locks and processes the copies, so
		/// AddBookDataToModel is never blocked during awaits. Updates with an empty ProductId go
		/// only to BookDownloadModel. ProgressChange updates carry their percentage, cover
		/// completions show a toast first, other updates are added at 0, and queued models are
		/// added at 100.
		/// </summary>
		async void UpdateBooksTimerTick(object sender, object e)
		{
			updateBooksTimer.Stop();

			var booksToUpdate = new List<BookData>();
			var bookModelsToUpdate = new List<BookModel>();
			lock (_locker)
			{
				booksToUpdate.AddRange(_booksToUpdate);
				_booksToUpdate.Clear();
			}
			lock (_lockeModels)
			{
				bookModelsToUpdate.AddRange(_bookModelsToUpdate);
				_bookModelsToUpdate.Clear();
			}
			var appDataPath = await Misc.WindowsStorageWrapperFactory.GetWrapper().GetAppDataPath();
			foreach (var data in booksToUpdate)
			{
				BookDownloadModel.Instance.AddItem(data);

				if (data.ProductId == string.Empty) { continue; }

				var b = new BookModel(data.UniqueId, data.Title, appDataPath + data.ImagePath, appDataPath + data.BookPath, data.ProductId, data.State, true, true, data.Kind);

				// Show toast only in case of 'OOBE and first sync' or 'subsequent syncs'
				if (data.DownloadEvent == "ProgressChange")
				{
					var percent = data.DownloadPercentage;
					dataSource.AddOOBeBook(b, percent);
				}
				else if (IsCoverDownloadForBook(data, b))
				{
					try
					{
						await DisplayCoverDownloadCompleteMessage(b);
						ShowMyStuffPanelIfNeeded();

						// Add book only when cover is copied to the target location
						// This is required to ensure that the app does not crash
						// while trying to access books.
						dataSource.AddOOBeBook(b, 0);
					}
					catch (Exception ex)
					{
						LoggerFactory.Logger.LogError("Error while showing cover download toast:" + ex);
					}
				}
				else
				{
					dataSource.AddOOBeBook(b, 0);
				}
			}
			foreach (var bookModel in bookModelsToUpdate)
			{
				dataSource.AddOOBeBook(bookModel, 100);
			}
			updateBooksTimer.Start();
		}

		/// <summary>
		/// A cover completion is an Item download event for a book in the Available state that is
		/// not an OOBE book. Any other combination is added without a toast.
		/// </summary>
		bool IsCoverDownloadForBook(BookData data, BookModel b)
		{
			return data != null
					 && b != null
					 && data.DownloadEvent == Enumerations.BookDownloadEventTypeDescription[BookDownloadEventType.Item]
					 && data.State == EnumStringValue.GetStringValue(BookState.Available)
					 && !b.IsOOBE;
		}

		/// <summary>
		/// Shows a cancellable toast with the book cover. The -= before += keeps a single click
		/// handler even if the same toast object is returned again.
		/// </summary>
		async Task DisplayCoverDownloadCompleteMessage(BookModel b)
		{
			var toast = await ToastHelper
				.DisplayCancellableTextToastWithHeaderAndBodyAndPic(
					b.Title,
					AppResources.Localized.Strings.BookCoverDownloadComplete,
					b.Image,
					_cancellationSourceForToastWindow.Token,
					20000
					);

			if (toast != null)
			{
				toast.MouseLeftButtonUp -= XOnMouseLeftButtonUp;
				toast.MouseLeftButtonUp += XOnMouseLeftButtonUp;
			}

		}

		/// <summary>
		/// Opens My Stuff only if more than five minutes have passed since the previous cover
		/// completion. The timestamp is updated on every call. With completions at minute 0, 3 and
		/// 6, only the first opens the panel, because each gap is measured from the last
		/// completion.
		/// </summary>
		void ShowMyStuffPanelIfNeeded()
		{
			var timeWhenBookWasDownloaded = DateTime.Now;
			var elapsedTime = timeWhenBookWasDownloaded - m_timeWhenLastBookDownloaded;
			if (elapsedTime > TimeSpan.FromMinutes(5))
			{
				ShowMyStuffPanel();
			}

			m_timeWhenLastBookDownloaded = timeWhenBookWasDownloaded;
		}

		private void ShowMyStuffPanel()
		{
			// Expands the bars first so the bottom bar is visible, then opens My Stuff and applies
			// the not-in-course filter on the current BottomAppBar, if there is one.
			ShowAppBars();
			Maybe.Do(Maybe.As<BottomAppBar>(_bottomBarContent.Content),
				bottomAppBar => bottomAppBar.MyStuffButtonClick());
			Maybe.Do(Maybe.As<BottomAppBar>(_bottomBarContent.Content),
				bottomAppBar => bottomAppBar.Filter_NotInCourse(null, null));
		}

		/// <summary>
		/// Clicking a toast closes its notification window and detaches the handler.
		/// </summary>
		private void XOnMouseLeftButtonUp(object sender, MouseButtonEventArgs mouseButtonEventArgs)
		{
			var w = sender as Misc.NotificationWindow;
			if (w != null)
			{
				w.Close();
				w.MouseLeftButtonUp -= XOnMouseLeftButtonUp;
			}
		}
		#endregion
		/// <summary>
		/// Before adding, removes pending entries for the same ProductId (case-insensitive) with
		/// the same non-empty State, so only the latest of a repeated update is processed. For
		/// example, two Available updates for "abc" and "ABC" leave one entry. Entries with an
		/// empty State are never removed.
		/// </summary>
		public void AddBookDataToModel(BookData data)
		{
			lock (_locker)
			{
				_booksToUpdate.RemoveAll(
							 x => string.Equals(x.ProductId, data.ProductId, StringComparison.OrdinalIgnoreCase) && !string.IsNullOrEmpty(x.State) && x.State == data.State);
				_booksToUpdate.Add(data);
			}
		}

		internal void OOTBEDownloadCompleted()
		{

		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			// These names must match the window template. Any part that is missing stays null, and
			// the members that use it without a null check will throw.
			_mainGrid = Template.FindName("_mainGrid", this) as Grid;
			_topBarContent = Template.FindName("_topBarContent", this) as ContentControl;
			_bottomBarContent = Template.FindName("_bottomBarContent", this) as ContentControl;
			_rightBarContent = Template.FindName("_rightBarContent", this) as ContentControl;
			_bottomBarContentBorder = Template.FindName("_bottomBarContentBorder", this) as Border;
			SignIn = Template.FindName("_signIn", this) as Grid;
			EvvezoLogo = Template.FindName("_evvezoLogo", this) as Grid;
			SignInBorder = Template.FindName("_signInBorder", this) as Border;
		}

		public void ShowLogoAndSigninOverlays()
		{
			if (!TimerSignInCheck.IsEnabled) { TimerSignInCheck.Start(); }
			if (SignIn != null) { SignIn.Visibility = Visibility.Visible; }
			if (EvvezoLogo != null) { EvvezoLogo.Visibility = Visibility.Visible; }
		}

		public void HideLogoAndSigninOverlays()
		{
			if (TimerSignInCheck.IsEnabled) { TimerSignInCheck.Stop(); }
			if (SignIn != null) { SignIn.Visibility = Visibility.Collapsed; }
			if (EvvezoLogo != null) { EvvezoLogo.Visibility = Visibility.Collapsed; }
		}

		/// <summary>
		/// Marshals to the dispatcher so the overlay and timer are touched on the UI thread
		/// whichever thread raises the event. The sign-in result decides overlay visibility, the
		/// asset paths follow the distributor id, and the border-color timer runs only while signed
		/// in.
		/// </summary>
		void RegistrationManager_SignInCompleted(object sender, OperationCompletedArgs args)
		{
			Dispatcher.InvokeAsync(() =>
			{
				if (SignIn != null)
				{
					SignIn.Visibility = appShell.RegistrationManager.IsSignedIn
						? Visibility.Collapsed
						: Visibility.Visible;

					var dist = DeviceUtils.DistributorId;
					AssetsManager.SetAssetPathsForId(dist);

					if (appShell.RegistrationManager.IsSignedIn) { TimerSignInCheck.Start(); }
					else { TimerSignInCheck.Stop(); }
				}
			});
		}

		protected override void OnPreviewKeyDown(KeyEventArgs e)
		{
			base.OnPreviewKeyDown(e);

			// Fire this event if the Left or Right keypress was passed to the MainWindow.
			if (e.Key == Key.Left || e.Key == Key.Right)
			{
				if (OnMainWindowKeyDown != null)
					this.OnMainWindowKeyDown(e);
			}
		}

		/// <summary>
		/// Looks up each bar once and caches it. A bar not found stays null and is looked up again
		/// on the next call.
		/// </summary>
		void LoadAppBars()
		{
			if (_topBar == null)
			{
				_topBar = _mainGrid.FindName("_topBar") as Grid;
			}
			if (_rightBar == null)
			{
				_rightBar = _mainGrid.FindName("_rightBar") as Grid;
			}
			if (_bottomBar == null)
			{
				_bottomBar = _mainGrid.FindName("_bottomBar") as Grid;
			}
		}

		public void ToggleRightBar()
		{
			if (!_showRightBar)
			{
				ShowRightBar();
			}
			else
			{
				HideRightBar();

			}
		}

		//Events

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Refreshes the settings panel each time the bar opens, then plays the expand storyboard
		/// from the window resources.
		/// </summary>
		public void ShowRightBar()
		{
			if (!_showRightBar)
			{
				_showRightBar = true;
				if (appSettingsControl != null)
				{ 
					appSettingsControl.ShowSettings(); 
				}
				var rightStoryBoard = (Storyboard)Resources["RightBarExpandStoryBoard"];
				_rightBar.BeginStoryboard(rightStoryBoard);
			}

		}


		public void HideRightBar()
		{
			if (_showRightBar)
			{
				_showRightBar = false;
				var rightStoryBoard = (Storyboard)Resources["RightBarCollapseStoryBoard"];
				_rightBar.BeginStoryboard(rightStoryBoard);
			}
		}

		private void btnCloseRightBar_Click_1(object sender, RoutedEventArgs e)
		{
			HideRightBar();
		}

		/// <summary>
		/// Storyboards are fetched from resources on first use and cached. AppBarsOpening is raised
		/// only on a real closed-to-open change.
		/// </summary>
		public void ShowAppBars()
		{
			LoadAppBars();
			if (!AreAppBarsOpen)
			{
				AreAppBarsOpen = true;
				if (TopBarExpand == null)
					TopBarExpand = (Storyboard)Resources["TopBarExpandStoryBoard"];
				if (_topBar != null)
					_topBar.BeginStoryboard(TopBarExpand);

				if (BottomBarExpand == null)
					BottomBarExpand = (Storyboard)Resources["BottomBarExpandStoryBoard"];
				if (_bottomBar != null)
					_bottomBar.BeginStoryboard(BottomBarExpand);

				if (AppBarsOpening != null)
				{
					AppBarsOpening();
				}
			}
		}

		/// <summary>
		/// Also collapses the right bar, so closing the app bars never leaves settings open on its
		/// own. AppBarsClosing is raised only on a real open-to-closed change.
		/// </summary>
		public void HideAppBars()
		{
			if (AreAppBarsOpen)
			{
				HideRightBar();
				AreAppBarsOpen = false;

				if (TopBarCollapse == null)
					TopBarCollapse = (Storyboard)Resources["TopBarCollapseStoryBoard"];
				if (_topBar != null)
					_topBar.BeginStoryboard(TopBarCollapse);

				if (BottomBarCollapse == null)
					BottomBarCollapse = (Storyboard)Resources["BottomBarCollapseStoryBoard"];
				if (_bottomBar != null)
					_bottomBar.BeginStoryboard(BottomBarCollapse);

				if (AppBarsClosing != null)
				{
					AppBarsClosing();
				}
			}
		}

		public void ShowInTopBar(object c)
		{
			_topBarContent.Content = c;
		}

		public void ClearTopBar()
		{
			_topBarContent.Content = null;
		}

		/// <summary>
		/// A BottomAppBar gets the same listener and My Stuff wiring as in SetupBottomAppBar, so
		/// CleanupBottomBarListeners can later undo it. Other content is shown without wiring.
		/// </summary>
		public void ShowInBottomBar(object content)
		{
			Maybe.Do(Maybe.As<BottomAppBar>(content),
				bottomBar =>
				{
					bottomBar.SetupListeners(this);
					bottomBar.OnShowMyStuff += bar_OnShowMyStuff;
				});

			_bottomBarContent.Content = content;
		}

		public void ClearBottomBar()
		{
			if (_bottomBarContent != null)
			{
				CleanupBottomBarListeners();

				if (_bottomBarContentBorder != null)
					_bottomBarContentBorder.Height = 70;
				_bottomBarContent.Content = null;
			}
		}

		/// <summary>
		/// Right-click outside any ListViewItem opens the bars when they are closed. When they are
		/// open, it closes them only while no course is selected.
		/// </summary>
		private void MainContent_OnMouseRightButtonUp(object sender, RoutedEventArgs e)
		{
			FrameworkElement originalSource = e.OriginalSource as FrameworkElement;

			if (!AreAppBarsOpen && !FindParent(originalSource, typeof(ListViewItem)))
			{
				LoadAppBars();
				ShowAppBars();
			}
			else if (!FindParent(originalSource, typeof(ListViewItem)) && dataSource.SelectedCourse == null)
			{
				HideAppBars();
			}
		}

		/// <summary>
		/// With the bars open, a left click inside the element named mainContent, outside any
		/// ListViewItem and with no course selected, closes them.
		/// </summary>
		void UIElement_OnMouseUp(object sender, RoutedEventArgs e)
		{
			if (AreAppBarsOpen)
			{
				FrameworkElement originalSource = e.OriginalSource as FrameworkElement;

				if (FindParent(originalSource, "mainContent") && !FindParent(originalSource, typeof(ListViewItem)) && dataSource.SelectedCourse == null)
				{
					HideAppBars();
				}
			}
		}

		private void MainContent_OnKeyUp(object sender, KeyEventArgs e)
		{
			if (AreAppBarsOpen && e.Key == Key.Escape)
			{
				HideAppBars();
			}

			// WPF reports F10 as a system key, so it is read from SystemKey. Shift+F10 toggles the
			// bars.
			if (e.SystemKey == Key.F10 && e.KeyboardDevice.Modifiers == ModifierKeys.Shift)
			{
				if (AreAppBarsOpen)
				{
					HideAppBars();
				}
				else
				{
					ShowAppBars();
				}
			}
		}

		/// <summary>
		/// Walks up the visual tree starting from the element's parent, so the element's own name
		/// is not checked. A null element or reaching the root returns false.
		/// </summary>
		bool FindParent(FrameworkElement element, string parentName)
		{
			if (element != null)
			{
				FrameworkElement parent = VisualTreeHelper.GetParent(element) as FrameworkElement;
				if (parent != null && parent.Name == parentName)
				{
					return true;
				}

				if (parent != null)
				{
					return FindParent(parent, parentName);
				}
			}
			return false;
		}

		bool FindParent(FrameworkElement element, Type parentType)
		{
			if (element != null)
			{
				FrameworkElement parent = VisualTreeHelper.GetParent(element) as FrameworkElement;
				// The type must match exactly. A subclass of parentType does not count.
				if (parent != null && parent.GetType() == parentType)
				{
					return true;
				}

				if (parent != null)
				{
					return FindParent(parent, parentType);
				}
			}
			return false;
		}

		/// <summary>
		/// NotifyPropertyChanged to trigger binding, will be use to notify StatusText property change.
		/// </summary>
		/// <param name="propertyName"></param>
		protected void NotifyPropertyChanged(String propertyName)
		{
			if (null != PropertyChanged)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		private void BtnBack_OnClick(object sender, RoutedEventArgs e)
		{
			NavigationController.Instance.GoBack();
		}

		private void _signIn_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			// Without a device name, shows an OK-only notice and stops. The empty callback is
			// needed because the consumer shows the confirmation button only when both its label
			// and its callback are non-null. Otherwise it opens the bars and the settings bar.
			if (string.IsNullOrEmpty(DeviceUtils.DeviceName)) {
				var message = AppResources.Localized.Strings.MissingDeviceNameContent;
				var title = AppResources.Localized.Strings.MissingDeviceNameTitle;

				DisplayConfirmation(title, message, AppResources.Localized.Strings.ConfirmationPopup_OK, () =>
				{
				});
			
				return;
			}
			
			LoadAppBars();
			ShowAppBars();
			ShowRightBar();
		}

		/// <summary>
		/// Queue of confirmation requests. DisplayConfirmation posts to it and
		/// ConfirmationPopupRequestsConsumer takes them in order.
		/// </summary>
		readonly BufferBlock<ConfirmationPopupState> m_confirmationPopupRequests = new BufferBlock<ConfirmationPopupState>();

		/// <summary>
		/// Returns the task of the request's TaskCompletionSource. The popup receives that source
		/// when it shows, so the caller's task follows how the popup ends even if the request waits
		/// in the queue.
		/// </summary>
		public System.Threading.Tasks.Task DisplayConfirmation(
			string title,
			string message,
			string confirmationLabel,
			Action confirmationCallback,
			string cancellationLabel = null,
			Action cancellationCallback = null)
		{
			var state = new ConfirmationPopupState
			{
				Title = title,
				Message = message,
				ConfirmationLabel = confirmationLabel,
				ConfirmationCallback = confirmationCallback,
				CancellationLabel = cancellationLabel,
				CancellationCallback = cancellationCallback,
				TaskCompletionSource = new TaskCompletionSource<bool>(),
			};
			m_confirmationPopupRequests.SendAsync(state);
			return state.TaskCompletionSource.Task;
		}

		/// <summary>
		/// Started from Loaded. The loop never ends and handles one request at a time: it sets the
		/// content and buttons, awaits the popup, then waits ConfirmationPopupDelayInDisplay before
		/// taking the next. A button is removed unless both its label and its callback are set.
		/// </summary>
		async void ConfirmationPopupRequestsConsumer()
		{
			while (true)
			{
				var state = await m_confirmationPopupRequests.ReceiveAsync();

				_confirmationPopup.WithContent(state.Title, state.Message);

				if (state.ConfirmationLabel != null
						 && state.ConfirmationCallback != null)
				{
					_confirmationPopup.WithConfirmation(state.ConfirmationLabel, state.ConfirmationCallback);
				}
				else
				{
					_confirmationPopup.WithoutConfirmation();
				}

				if (state.CancellationLabel != null
						 && state.CancellationCallback != null)
				{
					_confirmationPopup.WithCancellation(state.CancellationLabel, state.CancellationCallback);
				}
				else
				{
					_confirmationPopup.WithoutCancellation();
				}

				await _confirmationPopup.Show(state.TaskCompletionSource);

				await Task.Delay(ConfirmationPopupDelayInDisplay);
			}
		}

		/// <summary>
		/// Copied by value into the queue. The TaskCompletionSource is a reference, so completing
		/// it in the popup reaches the task returned by DisplayConfirmation.
		/// </summary>
		private struct ConfirmationPopupState
		{
			public string Title;
			public string Message;
			public string ConfirmationLabel;
			public Action ConfirmationCallback;
			public string CancellationLabel;
			public Action CancellationCallback;
			public TaskCompletionSource<bool> TaskCompletionSource;
		}
	}
}

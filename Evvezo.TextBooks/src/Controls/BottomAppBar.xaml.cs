/*
 * Drives a bottom app bar that combines a page scrubber for the open book with a "My Stuff" panel
 * listing the user's books, plus buttons for course, term, sticky-note, bookmark and PDF-import
 * actions. Bindable properties on the control set the label, tooltip and which buttons show, while
 * the public events hand page changes and button presses to the host. The host must call
 * SetupListeners with the main window before the control loads, because the Loaded handler and
 * DisplayMyStuff both use that window. On load it subscribes to the shared view model, its book
 * collection, each book and sign-in results, and picks an initial filter; Cleanup on unload
 * detaches them. The chosen filter and ordering are kept in two fields so RefreshFiltering can
 * rebuild the list whenever a book is added, removed or changes a property a filter reads.
 */
using DataViewModel;
using DataViewModel.Model;
using Evvezo.TextBooks.Helpers;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using Microsoft.Win32;
using System.Windows;
using Evvezo.TextBooks.UIDelegates;
using System.Windows.Controls;
using Evvezo.TextBooks.Controls.DragAndDropManager;
using Evvezo.TextBooks.Common;
using Evvezo.TextBooks.Drm;
using Misc;
using Evvezo.Analytics;
using Evvezo.DataAccess.BookReader;

namespace Evvezo.TextBooks.Controls
{
    /// <summary>
    /// Interaction logic for BottomAppBar.xaml
    /// </summary>
    public partial class BottomAppBar
    {
        /// <summary>
        /// Set only by the page-aware constructor; with the parameterless constructor it stays
        /// null, so GetPageXofY fails into its catch block and returns an empty label.
        /// </summary>
        private readonly BookInstance _bi;
        /// <summary>
        /// Assigned by SetupListeners and dereferenced by the Loaded handler, DisplayMyStuff and
        /// several button handlers, so it must be set before any of them runs.
        /// </summary>
        private MainWindow _window;
        private AppDataViewModel _viewModel = AppDataViewModel.Instance;

        /// <summary>
        /// Each event starts with an empty delegate, so it can be raised without a null check even
        /// when nothing has subscribed.
        /// </summary>
        public event Action<int> ScrubberValueChanged = delegate { };
        public event Action AddStickyNotePressed = delegate { };
        public event Action GoToPressed = delegate { };
        public event Action BookmarksPressed = delegate { };
        public event ShowMyStuffHandler OnShowMyStuff = delegate { };

        public string ScrubberLabel
        {
            get { return (string)GetValue(ScrubberLabelDependencyProperty); }
            set { SetValue(ScrubberLabelDependencyProperty, value); }
        }

        public Visibility ScrubberVisibility
        {
            get { return (Visibility)GetValue(ScrubberVisibleDependencyProperty); }
            set { SetValue(ScrubberVisibleDependencyProperty, value); }
        }

        public string ScrubberTooltip
        {
            get { return (string)GetValue(ScrubberTooltipDependencyProperty); }
            set { SetValue(ScrubberTooltipDependencyProperty, value); }
        }

        public Visibility StickyNoteButtonVisibility
        {
            get { return (Visibility)GetValue(StickyNoteButtonVisibilityDependencyProperty); }
            set { SetValue(StickyNoteButtonVisibilityDependencyProperty, value); }
        }

        public Visibility AddTermButtonVisibility
        {
            get { return (Visibility)GetValue(AddTermButtonVisibilityDependencyProperty); }
            set { SetValue(AddTermButtonVisibilityDependencyProperty, value); }
        }

        public Visibility GoToVisibility
        {
            get { return (Visibility)GetValue(GoToVisibilityDependencyProperty); }
            set { SetValue(GoToVisibilityDependencyProperty, value); }
        }

        public Visibility BookmarksVisibility
        {
            get { return (Visibility)GetValue(BookmarksVisibilityDependencyProperty); }
            set { SetValue(BookmarksVisibilityDependencyProperty, value); }
        }

        public Visibility RenameTermVisibility
        {
            get { return (Visibility)GetValue(RenameTermVisibilityDependencyProperty); }
            set { SetValue(RenameTermVisibilityDependencyProperty, value); }
        }

        public Visibility DeleteTermVisibility
        {
            get { return (Visibility)GetValue(DeleteTermVisibilityDependencyProperty); }
            set { SetValue(DeleteTermVisibilityDependencyProperty, value); }
        }

        public Visibility ManageTermSelectionVisibility
        {
            get { return (Visibility)GetValue(ManageTermSelectionVisibilityDependencyProperty); }
            set { SetValue(ManageTermSelectionVisibilityDependencyProperty, value); }
        }

        public Visibility ManageCourseSelectionVisibility
        {
            get { return (Visibility)GetValue(ManageCourseSelectionVisibilityDependencyProperty); }
            set { SetValue(ManageCourseSelectionVisibilityDependencyProperty, value); }
        }

        public Visibility Win7ImportPdfButtonVisibility
        {
            get { return (Visibility)GetValue(Win7ImportPdfButtonVisibilityDependencyProperty); }
            set { SetValue(Win7ImportPdfButtonVisibilityDependencyProperty, value); }
        }

        // Using a DependencyProperty as the backing store for ViewModel.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register("ViewModel", typeof(AppDataViewModel), typeof(BottomAppBar), new PropertyMetadata(null));

        public AppDataViewModel ViewModel
        {
            get { return (AppDataViewModel)GetValue(ViewModelProperty); }
            set { SetValue(ViewModelProperty, value); }
        }

        /// <summary>
        /// Reads the slider's double value truncated to an int, so 3.7 reads back as page 3.
        /// </summary>
        public int Value
        {
            get { return (int)MainPageSlider.Value; }
            set { MainPageSlider.Value = value; }
        }

        public static readonly DependencyProperty ScrubberLabelDependencyProperty = DependencyProperty.Register("ScrubberLabel", typeof(string), typeof(BottomAppBar), new PropertyMetadata(null));
        public static readonly DependencyProperty ScrubberVisibleDependencyProperty = DependencyProperty.Register("ScrubberVisibility", typeof(Visibility), typeof(BottomAppBar), new PropertyMetadata(Visibility.Visible));
        public static readonly DependencyProperty ScrubberTooltipDependencyProperty = DependencyProperty.Register("ScrubberTooltip", typeof(string), typeof(BottomAppBar), new PropertyMetadata(null));
        public static readonly DependencyProperty StickyNoteButtonVisibilityDependencyProperty = DependencyProperty.Register("StickyNoteButtonVisibility", typeof(Visibility), typeof(BottomAppBar), new PropertyMetadata(Visibility.Visible));
        public static readonly DependencyProperty AddTermButtonVisibilityDependencyProperty = DependencyProperty.Register("AddTermButtonVisibility", typeof(Visibility), typeof(BottomAppBar), new PropertyMetadata(Visibility.Visible));
        public static readonly DependencyProperty GoToVisibilityDependencyProperty = DependencyProperty.Register("GoToVisibility", typeof(Visibility), typeof(BottomAppBar), new PropertyMetadata(Visibility.Visible));
        public static readonly DependencyProperty BookmarksVisibilityDependencyProperty = DependencyProperty.Register("BookmarksVisibility", typeof(Visibility), typeof(BottomAppBar), new PropertyMetadata(Visibility.Visible));
        public static readonly DependencyProperty RenameTermVisibilityDependencyProperty = DependencyProperty.Register("RenameTermVisibility", typeof(Visibility), typeof(BottomAppBar), new PropertyMetadata(Visibility.Visible));
        public static readonly DependencyProperty DeleteTermVisibilityDependencyProperty = DependencyProperty.Register("DeleteTermVisibility", typeof(Visibility), typeof(BottomAppBar), new PropertyMetadata(Visibility.Visible));
        public static readonly DependencyProperty ManageTermSelectionVisibilityDependencyProperty = DependencyProperty.Register("ManageTermSelectionVisibility", typeof(Visibility), typeof(BottomAppBar), new PropertyMetadata(Visibility.Visible));
        public static readonly DependencyProperty ManageCourseSelectionVisibilityDependencyProperty = DependencyProperty.Register("ManageCourseSelectionVisibility", typeof(Visibility), typeof(BottomAppBar), new PropertyMetadata(Visibility.Visible));
        public static readonly DependencyProperty Win7ImportPdfButtonVisibilityDependencyProperty = DependencyProperty.Register("Win7ImportPdfButtonVisibility", typeof(Visibility), typeof(BottomAppBar), new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// These are the book properties the filter predicates read (IsOOBE, IsInCourse, Status); a
        /// change to any of them can move a book into or out of the current filter, so it forces a
        /// rebuild.
        /// </summary>
        private List<string> BookPropertiesTriggeringRefresh = new List<string>{"Status", "IsInCourse", "IsOOBE"};

        /// <summary>
        /// Cleared while the user drags the thumb or while SetupScrubberValue moves it in code, so
        /// intermediate or programmatic values don't raise ScrubberValueChanged.
        /// </summary>
        private bool _sliderValueChangedEnabled = true;
        /// <summary>
        /// Opaque grey: the background of the selected filter button and the foreground of the
        /// unselected ones.
        /// </summary>
        private readonly System.Windows.Media.SolidColorBrush _solidColorBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255,123,123,123));
        private readonly System.Windows.Media.SolidColorBrush _foregroundSolidColorBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255,33,33,33));
        /// <summary>
        /// Alpha 0 makes this fully transparent, which gives unselected filter buttons no visible
        /// background.
        /// </summary>
        private readonly System.Windows.Media.SolidColorBrush _defaultSolidColorBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(0, 0, 0, 0));

        private ListViewDragDropManager<BookModel> _ddManager;

        /// <summary>
        /// Hides the scrubber, sticky-note, go-to and bookmark controls, overriding their Visible
        /// metadata defaults; the page-aware constructor and the host turn on what they need.
        /// </summary>
        public BottomAppBar()
        {
            InitializeComponent();
            // Makes the XAML bindings resolve against this control's own dependency properties.
            DataContext = this;

            ScrubberVisibility = Visibility.Collapsed;
            StickyNoteButtonVisibility = Visibility.Collapsed;
            GoToVisibility = Visibility.Collapsed;
            BookmarksVisibility = Visibility.Collapsed;

            // Import is offered only when a user is signed in;
            // RegistrationManagerOnSignInCompleted updates this later.
            Win7ImportPdfButtonVisibility = ApplicationShell.Instance.RegistrationManager.IsSignedIn ? Visibility.Visible : Visibility.Collapsed;

            Loaded += (BottomAppBar_Loaded);
            Unloaded += (BottomAppBar_Unloaded);

            ViewModel = AppDataViewModel.Instance;
        }

        /// <summary>
        /// Keeps per-book property subscriptions in step with the collection and then rebuilds the
        /// list. Removing before adding stops a book that is added again from getting two handlers.
        /// On a Reset both item lists are null, so only the refresh runs.
        /// </summary>
        void BooksOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            if (args.NewItems != null)
            {
                foreach (var item in args.NewItems.OfType<BookModel>())
                {
                    item.PropertyChanged -= BookOnPropertyChanged;
                    item.PropertyChanged += BookOnPropertyChanged;
                }
            }
            if (args.OldItems != null)
            {
                foreach (var item in args.OldItems.OfType<BookModel>())
                {
                    item.PropertyChanged -= BookOnPropertyChanged;
                }
            }

            RefreshFiltering();
        }

        void BookOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            if (BookPropertiesTriggeringRefresh.Contains(args.PropertyName))
            {
                RefreshFiltering();
            }
        }

        /// <summary>
        /// Reapplies the stored filter and ordering to the current books. Until a filter button or
        /// window_AppBarsOpening has set a filter, it does nothing. Assigning a fresh query makes
        /// the list read the collection again; for example, books with UniqueId 5, 12 and 7 that
        /// pass the filter show in the order 12, 7, 5.
        /// </summary>
        private void RefreshFiltering()
        {
            if (_currentFiltering != null && MyStuffBookJacketListBox != null)
            {
                var filteredCollection = _viewModel.Books.Where(_currentFiltering);
                if (_customOrdering != null)
                {
                    filteredCollection = filteredCollection.OrderByDescending(_customOrdering);
                }

                MyStuffBookJacketListBox.ItemsSource = filteredCollection;
            }
        }

        void RegistrationManagerOnSignInCompleted(object sender, ContentDelivery.Registration.OperationCompletedArgs args)
        {
            // Marshals the update onto the UI thread, so the handler works whether or not the
            // event is raised there.
            Dispatcher.InvokeAsync(() => Win7ImportPdfButtonVisibility = args.Result ? Visibility.Visible : Visibility.Collapsed);
        }

        /// <summary>
        /// Sets Minimum and Maximum before Value, because the slider coerces Value into its current
        /// range. UpdateUI is then called directly so the label and tooltip are filled in even if
        /// setting Value raised no change.
        /// </summary>
        public BottomAppBar(BookInstance bi, int currentPage)
            : this()
        {
            _bi = bi;

            MainPageSlider.Minimum = 1;
            MainPageSlider.Maximum = bi.NumberOfPages;
            MainPageSlider.Value = currentPage;

            UpdateUI((int)MainPageSlider.Value);
        }

        /// <summary>
        /// Reacts only to SelectedCourse. With no course it shows the term-management buttons; with
        /// a course it closes the right bar and My Stuff, shows the menu and swaps in the
        /// course-management buttons.
        /// </summary>
        void Instance_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == @"SelectedCourse")
            {
                if (AppDataViewModel.Instance.SelectedCourse == null)
                {
                    ManageCourseSelectionVisibility = Visibility.Collapsed;
                    ManageTermSelectionVisibility = Visibility.Visible;
                }
                else
                {
                    _window.HideRightBar();
                    DisplayMyStuff(false);
                    ManageTermSelectionVisibility = Visibility.Collapsed;
                    ManageCourseSelectionVisibility = Visibility.Visible;
                    Menu.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Detaches everything the Loaded handler attached, including the handler on each book now
        /// in the collection, and releases the drag-and-drop manager.
        /// </summary>
        public void Cleanup()
        {
            AppDataViewModel.Instance.PropertyChanged -= Instance_PropertyChanged;
            AppDataViewModel.Instance.Books.CollectionChanged -= BooksOnCollectionChanged;
            ApplicationShell.Instance.RegistrationManager.SignInCompleted -= RegistrationManagerOnSignInCompleted;

            foreach (var book in ViewModel.Books)
            {
                book.PropertyChanged -= BookOnPropertyChanged;
            }

            if (DeleteCourseButton != null)
            {
                DeleteTermButton.DataContext = null;
            }

            if (_ddManager != null)
            {
                _ddManager.CleanUp();
            }
        }

        private void BottomAppBar_Unloaded(object sender, RoutedEventArgs e)
        {
            _ddManager.CleanUp();
            Cleanup();
        }

        /// <summary>
        /// Subscribes to the view model, its collection, sign-in results and every existing book,
        /// then detaches itself so this setup runs only on the first load. It picks the initial
        /// filter and attaches drag-and-drop to the My Stuff list inside the window's main grid,
        /// which needs _window to be set already.
        /// </summary>
        private void BottomAppBar_Loaded(object sender, RoutedEventArgs e)
        {
            AppDataViewModel.Instance.PropertyChanged += Instance_PropertyChanged;
            AppDataViewModel.Instance.Books.CollectionChanged += BooksOnCollectionChanged;
            ApplicationShell.Instance.RegistrationManager.SignInCompleted += RegistrationManagerOnSignInCompleted;

            foreach (var book in ViewModel.Books)
            {
                book.PropertyChanged -= BookOnPropertyChanged;
                book.PropertyChanged += BookOnPropertyChanged;
            }

            Loaded -= (BottomAppBar_Loaded);
            window_AppBarsOpening();

            _ddManager = new ListViewDragDropManager<BookModel>();
            _ddManager.Container = _window.MainGrid;
            _ddManager.ListView = MyStuffBookJacketListBox;
        }

        /// <summary>
        /// Counterpart of SetupListeners; it leaves _window assigned.
        /// </summary>
        public void CleanupListeners(MainWindow window)
        {
            window.AppBarsClosing -= window_AppBarsClosing;
            window.AppBarsOpening -= window_AppBarsOpening;
        }

        /// <summary>
        /// Removing each handler before adding it makes repeated calls safe, leaving one
        /// subscription per event.
        /// </summary>
        public void SetupListeners(MainWindow window)
        {
            window.AppBarsClosing -= window_AppBarsClosing;
            window.AppBarsClosing += window_AppBarsClosing;
            window.AppBarsOpening -= window_AppBarsOpening;
            window.AppBarsOpening += window_AppBarsOpening;
            _window = window;
        }

        /// <summary>
        /// Shows all the user's own books when there are any that are not sample (IsOOBE) books;
        /// otherwise, including when there are no books at all, it shows the sample materials.
        /// </summary>
        private void window_AppBarsOpening()
        {
            bool hasUserMaterials = _viewModel.Books.Any(x => !x.IsOOBE);

            if (hasUserMaterials)
            {
                Filter_AllMaterials(null, null);
            }
            else
            {
                FilterSampleMaterial(null, null);
            }
        }

        void window_AppBarsClosing()
        {
            DisplayMyStuff(false);
            Menu.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Puts all four filter buttons in the unselected look: transparent background and grey
        /// text.
        /// </summary>
        public void ResetFilterButtonStates()
        {
            MyStuffNotInCourseButton.Background = _defaultSolidColorBrush;
            MyStuffAllMaterialsButton.Background = _defaultSolidColorBrush;
            MyStuffSampleMaterialsButton.Background = _defaultSolidColorBrush;
            MyStuffRecentlyDownloadedButton.Background = _defaultSolidColorBrush;

            MyStuffNotInCourseButton.Foreground = _solidColorBrush;
            MyStuffAllMaterialsButton.Foreground = _solidColorBrush;
            MyStuffSampleMaterialsButton.Foreground = _solidColorBrush;
            MyStuffRecentlyDownloadedButton.Foreground = _solidColorBrush;
        }

        /// <summary>
        /// Hold the most recent filter and ordering so RefreshFiltering can rebuild the list the
        /// same way later.
        /// </summary>
        private Func<BookModel, bool> _currentFiltering;
        private Func<BookModel, long> _customOrdering;

        /// <summary>
        /// Highlights the chosen button by swapping the grey to its background and giving it dark
        /// text, stores the predicate and a UniqueId ordering, and binds the list to the filtered,
        /// descending query.
        /// </summary>
        private void FilterBooks(Button buttonToShow, Func<BookModel, bool> filterBy)
        {
            ResetFilterButtonStates();

            buttonToShow.Background = _solidColorBrush;
            buttonToShow.Foreground = _foregroundSolidColorBrush;

            _currentFiltering = filterBy;
            _customOrdering = book => book.UniqueId;

            var filteredCollection = _viewModel.Books.Where(_currentFiltering).OrderByDescending(_customOrdering);
            MyStuffBookJacketListBox.ItemsSource = filteredCollection;
        }

        private void FilterSampleMaterial(object sender, RoutedEventArgs e)
        {
            FilterBooks(MyStuffSampleMaterialsButton, book => book.IsOOBE);
        }

        public void Filter_NotInCourse(object sender, RoutedEventArgs e)
        {
            FilterBooks(MyStuffNotInCourseButton, book => !book.IsOOBE && !book.IsInCourse);
        }

        public void Filter_AllMaterials(object sender, RoutedEventArgs e)
        {
            FilterBooks(MyStuffAllMaterialsButton, book => !book.IsOOBE);
        }

        /// <summary>
        /// Keeps non-sample books whose Status string equals the string for BookState.OnComputer,
        /// ordered by descending UniqueId like the other filters.
        /// </summary>
        public void Sort_RecentlyDownloaded(object sender, RoutedEventArgs e)
        {
            FilterBooks(MyStuffRecentlyDownloadedButton, book => !book.IsOOBE && book.Status == EnumStringValue.GetStringValue(BookState.OnComputer));
        }

        /// <summary>
        /// Closes My Stuff and brings the menu back before the view model shows the term popup.
        /// </summary>
        private void AddTermButton_Click(object sender, RoutedEventArgs e)
        {
            DisplayMyStuff(false);
            Menu.Visibility = Visibility.Visible;
            _viewModel.TermPopupVisibility = Visibility.Visible;
        }

        private void MyStuffClicked(object sender, RoutedEventArgs e)
        {
            MyStuffButtonClick();
        }
        public void MyStuffButtonClick()
        {
            DisplayMyStuff(true);
            Menu.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Always hides the right bar first. When the panel opens, it reapplies the default filter
        /// from window_AppBarsOpening, so an earlier filter choice is not kept. Subscribers to
        /// OnShowMyStuff are told about both opening and closing.
        /// </summary>
        private void DisplayMyStuff(bool show)
        {
            _window.HideRightBar();
            MyStuff.Visibility = show ? Visibility.Visible : Visibility.Collapsed;

            if (show)
            {
                window_AppBarsOpening();
            }

            OnShowMyStuff(show);
        }

        /// <summary>
        /// Turns raising back on and reports the final dragged value once, truncated to an int.
        /// </summary>
        private void TmpPageSlid_OnDragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            _sliderValueChangedEnabled = true;
            var slider = sender as Slider;
            if (slider != null)
            {
                int value = (int)slider.Value;
                RaiseScrubberValueChanged(value);
            }
        }

        /// <summary>
        /// Refreshes the label before notifying listeners, so they see the label for the new page.
        /// </summary>
        private void RaiseScrubberValueChanged(int value)
        {
            UpdateUI(value);
            ScrubberValueChanged(value);
        }

        private void UpdateUI(int value)
        {
            ScrubberTooltip = value.ToString();
            ScrubberLabel = GetPageXofY(value);
        }

        public void EnableSlider(bool value)
        {
            MainPageSlider.IsEnabled = value;
        }

        /// <summary>
        /// Builds "chapter label, page text" from the book instance; with no chapter or an empty
        /// chapter label only the formatted page text is returned. Any exception is logged and
        /// yields an empty string.
        /// </summary>
        public string GetPageXofY(int pageNo)
        {
            try
            {
                var chapter = _bi.GetCurrentChapter(pageNo);
                _bi.GetPageRangeForChapterWithPage(pageNo);

                var chapterLabel = chapter != null ? chapter.LongLabel : string.Empty;
                var pageLabel = _bi.GetPageLabelForAbsPage(pageNo);

                return (string.IsNullOrEmpty(chapterLabel) ? chapterLabel : chapterLabel + ", ") + String.Format(AppResources.Localized.Strings.ScrubberPageLabel, pageLabel);
            }
            catch (Exception e)
            {
                LoggerFactory.Logger.LogError(e);
            }

            return "";
        }

        /// <summary>
        /// The label follows the thumb on every change, including during a drag, but the
        /// page-change event is raised only while raising is enabled.
        /// </summary>
        private void MainPageSlider_OnValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            UpdateUI((int)MainPageSlider.Value);
            if (_sliderValueChangedEnabled)
            {
                RaiseScrubberValueChanged((int)MainPageSlider.Value);
            }
        }

        private void AddStickyButtonClick(object sender, RoutedEventArgs e)
        {
            AddStickyNotePressed();
        }

        /// <summary>
        /// Moves the thumb to the given page without raising ScrubberValueChanged; the label still
        /// updates through the ValueChanged handler.
        /// </summary>
        public void SetupScrubberValue(int currentPage)
        {
            _sliderValueChangedEnabled = false;
            MainPageSlider.Value = currentPage;
            _sliderValueChangedEnabled = true;
        }

        private void SldMainPageSlider_OnDragStarted(object sender, System.Windows.Controls.Primitives.DragStartedEventArgs e)
        {
            _sliderValueChangedEnabled = false;
        }

        private void GoToButton_Click_1(object sender, RoutedEventArgs e)
        {
            GoToPressed();
        }

        /// <summary>
        /// A mouse-up that ends a drag is ignored, so reordering does not also open a book. Books
        /// on the computer open in the reader after My Stuff closes; any other status is handed to
        /// Win7BookJacketActions.
        /// </summary>
        private async void ListViewItemPreviewMouseLeftButtonUp(Object sender, MouseButtonEventArgs e)
        {
            if (_ddManager.IsDragInProgress)
            {
                return;
            }

            var bookView = (sender as ListViewItem).DataContext as BookModel;

            if (bookView == null)
            {
                return;
            }

            if (bookView.Status == EnumStringValue.GetStringValue(BookState.OnComputer))
            {
                DisplayMyStuff(false);
                BookPressed(bookView);
            }
            else
            {
                var app = (ApplicationShell) Application.Current;
                var bookJacketActions = new Win7BookJacketActions(app);
                bookJacketActions.GoToBook(bookView);
            }
        }

        /// <summary>
        /// Records the book as current and updates its last-opened time before navigating.
        /// Navigation to the reader happens only through the callback given to the DRM check, which
        /// returns true after navigating.
        /// </summary>
        private void BookPressed(BookModel book)
        {
            BookViewModel.Instance.Book = book;
            AppDataViewModel.Instance.UpdateLastOpenedTS(book, book.Group);

            var navData = new BookReaderNavigationData(book) { KeepView = true };
            new DrmCheckAllowOpenReader(book.ProductId).HandleOpeningReader(() =>
            {
                NavigationController.Instance.NavigateToBookContext(PageType.BookReader, navData);
                return true;
            });
        }

        private void SettingsClicked(object sender, RoutedEventArgs e)
        {
            _window.ToggleRightBar();
        }

        private void BookmarksButton_Click_1(object sender, RoutedEventArgs e)
        {
            BookmarksPressed();
        }

        /// <summary>
        /// Sets the shared rename popup's type to Term before the view model makes it visible, so
        /// it opens as a term rename.
        /// </summary>
        private void RenameTermButtonClick(object sender, RoutedEventArgs e)
        {
            DisplayMyStuff(false);
            Menu.Visibility = Visibility.Visible;

            ((MainWindow)Application.Current.MainWindow).RenamePopup.PopupType = RenamePopupType.Term;
            _viewModel.RenameTermPopupVisibility = Visibility.Visible;
        }

        /// <summary>
        /// Uses the same rename popup and visibility flag as the term case, only with the Course
        /// type.
        /// </summary>
        private void RenameCourseButtonClick(object sender, RoutedEventArgs e)
        {
            DisplayMyStuff(false);
            Menu.Visibility = Visibility.Visible;

            ((MainWindow)Application.Current.MainWindow).RenamePopup.PopupType = RenamePopupType.Course;
            _viewModel.RenameTermPopupVisibility = Visibility.Visible;
        }

        /// <summary>
        /// Sets the shared delete popup's type before the view model makes it visible.
        /// </summary>
        private void DeleteTermButtonClick(object sender, RoutedEventArgs e)
        {
            DisplayMyStuff(false);
            Menu.Visibility = Visibility.Visible;

            ((MainWindow)Application.Current.MainWindow).DeletePopup.PopupType = DeletePopupType.Term;
            _viewModel.DeletePopupVisibility = Visibility.Visible;
        }

        private void DeleteCourseButtonClick(object sender, RoutedEventArgs e)
        {
            DisplayMyStuff(false);
            Menu.Visibility = Visibility.Visible;

            ((MainWindow)Application.Current.MainWindow).DeletePopup.PopupType = DeletePopupType.Course;
            _viewModel.DeletePopupVisibility = Visibility.Visible;
        }

        /// <summary>
        /// Clearing the course lets Instance_PropertyChanged switch back to the term buttons when
        /// the view model reports the change; the app bars are then hidden.
        /// </summary>
        private void ClearCourseButtonClick(object sender, RoutedEventArgs e)
        {
            AppDataViewModel.Instance.SelectedCourse = null;
            _window.HideAppBars();
        }

        public static string GetMyDocumentsDir()
        {
            // SpecialFolder.Personal is the user's Documents folder.
            return Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        }

        private void ImportPdfButton_Click(object sender, RoutedEventArgs e)
        {
            // FilterIndex is 1-based, so 2 preselects the second filter pair in the localized
            // filter string; RestoreDirectory puts the process's current directory back once the
            // dialog closes.
            var ofd = new System.Windows.Forms.OpenFileDialog
            {
                InitialDirectory = GetMyDocumentsDir(),
                Filter = AppResources.Localized.Strings.ImportUserPdfFileDialogFilter,
                FilterIndex = 2,
                RestoreDirectory = true
            };

            var results = ofd.ShowDialog();
            if (results == System.Windows.Forms.DialogResult.OK)
            {
                // Only a confirmed selection is passed on, as a full path, to the shell's import
                // handler.
                ApplicationShell.Instance.RaiseImportUserPdf(ofd.FileName);
            }
        }

        /// <summary>
        /// Turns the vertical wheel into horizontal scrolling of the book row. It marks the event
        /// handled first, so no outer element also scrolls, even when the list's parent is not a
        /// ScrollViewer and nothing moves.
        /// </summary>
        private void MyStuffBookJacketListBox_OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (e.Handled)
            {
                return;
            }

            e.Handled = true;

            var sv = ((sender as FrameworkElement).Parent as ScrollViewer);

            if (sv == null)
            {
                return;
            }

            // A positive Delta (wheel away from the user, for example 120) lowers the offset by
            // 120 and scrolls left; a negative one scrolls right.
            sv.ScrollToHorizontalOffset(sv.HorizontalOffset - e.Delta);
        }
    }
}

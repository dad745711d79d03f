/*
 * Runs a search over the user's books and content from a page whose filter combo boxes mirror the
 * shared SearchViewModel singleton, and opens a picked result in the book reader after a license
 * check. The constructor hooks the navigation controller's Navigated event once, so the
 * SearchNavigationData it carries is stored before Loaded reads it. Loaded optionally resets the
 * filter options, binds the view model and then prepares the controls, which runs a search when a
 * query is already present. Whenever code sets combo selections or data contexts itself,
 * RaiseChangedEvents(false) detaches the selection handlers first and RaiseChangedEvents(true)
 * reattaches them, so those changes do not loop back into the view model. Each search resets the
 * view model, restores the query, logs analytics, awaits the search and then refreshes the
 * controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Navigation;
using AppResources;
using DataViewModel;
using DataViewModel.Model;
using Evvezo.Analytics;
using Evvezo.TextBooks.Controls;
using Evvezo.TextBooks.Helpers;
using Evvezo.TextBooks.Reader;
using Misc;
using NativeReader;
using SearchResult = DataViewModel.Model.SearchResult;

namespace Evvezo.TextBooks.View
{
    public partial class SearchResultsPage : INotifyPropertyChanged
    {
        #region Properties

        /// <summary>
        /// Raises PropertyChanged on set, so bindings to the page see the new instance; Loaded
        /// assigns the shared SearchViewModel.Instance here.
        /// </summary>
        public SearchViewModel ViewModel
        {
            get
            {
                return _viewModel;
            }
            set
            {
                _viewModel = value;
                OnPropertyChanged("ViewModel");
            }
        }

        /// <summary>
        /// Reads the main window's width on every get; nothing in this class raises a change
        /// notification for it.
        /// </summary>
        public double MaxWidth
        {
            get
            {
                return ApplicationShell.Instance.MainWindow.Width;
            }
        }

        /// <summary>
        /// Exposes the AssetsManager singleton as an instance property of the page.
        /// </summary>
        public AssetsManager AssetsManager
        {
            get
            {
                return AssetsManager.Instance;
            }
        }

        /// <summary>
        /// The view model
        /// </summary>
        private SearchViewModel _viewModel;

        /// <summary>
        /// The navigation data
        /// </summary>
        private SearchNavigationData _navigationData;

        #endregion

        #region Initialization

        public SearchResultsPage()
        {
            InitializeComponent();

            Loaded += SearchResultsPageLoaded;
            Unloaded += SearchResultsPageUnloaded;
            // Subscribed in the constructor so the navigation data is captured before Loaded,
            // which reads _navigationData.
            NavigationController.Instance.Navigated += InstanceNavigated;
        }

        private void InstanceNavigated(object sender, NavigationEventArgs e)
        {
            // Unsubscribing first means only the first navigation after construction is captured,
            // and the navigation controller no longer holds a reference to this page through its
            // event.
            NavigationController.Instance.Navigated -= InstanceNavigated;
            // The as cast gives null if ExtraData is of another type.
            _navigationData = e.ExtraData as SearchNavigationData;
        }

        private async void SearchResultsPageLoaded(object sender, RoutedEventArgs e)
        {
            // When previous results are not kept, the scope starts at "Book", the book's reader
            // options are copied into the global options and the extra options panel is collapsed;
            // otherwise the singleton's current state is used as is.
            if (_navigationData.KeepPreviousSearchResults == false)
            {
                SearchViewModel.Instance.InitialFilterType = "Book";

                SetOptions();
                SearchViewModel.Instance.MoreOptions = false;
            }

            // ViewModel must be assigned before PrepareControls, since every step there reads it.
            ViewModel = SearchViewModel.Instance;
            PrepareControls();

            this._viewModel.PageSize = 25;
            this.DataContext = ViewModel;
            txtSearch.Text = ViewModel.Query;
            // The results control calls GoToSearchResult with the result the user picked.
            searchResultsControl.SearchResultClicked += GoToSearchResult;
            ApplicationShell.Instance.MainWindow.HideAppBars();
        }

        /// <summary>
        /// Copies the reader options of the book named in the navigation data into the engine's
        /// global options object, which the search then reads; psss is the source and ps1 the
        /// destination.
        /// </summary>
        private void SetOptions()
        {
            var ps1 = SearchEngineRT.getInstance().getGlobalOptions();
            var psss = SearchEngineRT.getInstance().getReaderOptions(this._navigationData.Book.UniqueId);
            // Copy from source to dest
            ps1.copyFrom(psss);
        }
        #endregion

        /// <summary>
        /// Marks the result visited and, only for results with a book, runs a license check for the
        /// target page before opening the reader there.
        /// </summary>
        private async void GoToSearchResult(SearchResult result)
        {
            result.WasVisited = true;

            if (result.Book != null)
            {
                var bookToBeIndexed = result.Book;
                var bookInstance = new BookInstance(bookToBeIndexed.ProductId);

                Func<BookInstance> getBookInstance = () => bookInstance;
                // The validator gets getters instead of values; the page getter reports -1 as the
                // current page.
                Func<int> getBookPageNumber = () => -1;

                // The book instance must be initialized before the validator reads it through the
                // getter.
                await bookInstance.Initialize();

                // Check with drm to see if we can go to the page. If the license expired the check will handle the navigation so we just exit.
                Evvezo.TextBooks.Reader.DRMValidator validator = new DRMValidator(getBookInstance, getBookPageNumber);
                // Result page numbers and the check's pages are one-based and reader pages are
                // zero-based, so result page 12 opens reader page 11.
                var result2 = await validator.CheckLicenseNextPage(result.PageNumber);

                if (result2.ExitRequested == true)
                {
                    // The license check has already handled navigation, so nothing more is done
                    // here.
                    return;
                }
                else if (result2.PageNo != result.PageNumber)
                {
                    // If the check returns a page other than the one asked for, for example 10
                    // instead of 12, the page stays on the results and does not navigate.
                    return;
                }
                else
                {
                    BookViewModel.Instance.Book = result.Book;
                    // The query is passed on to the reader as a one-element array of search terms.
                    SearchViewModel.Instance.CurrentSearchTerm = new[] { _viewModel.Query };
                    // Split mode is on and the originator from this page's navigation data is
                    // carried along, so GoBack from later pages can still unwrap it.
                    var bnd = new BookReaderNavigationData(bookToBeIndexed)
                    {
                        PageNo = result.PageNumber - 1,
                        SplitMode = true,
                        Originator = this._navigationData.Originator
                    };

                    await NavigationController.Instance.NavigateToBookContext(PageType.BookReader, bnd);
                }
            }
        }

        #region Implementation

        private void SearchResultsPageUnloaded(object sender, RoutedEventArgs e)
        {
            // Detaches the options and combo handlers so they do not react while the page is
            // unloaded.
            RaiseChangedEvents(false);
        }

        /// <summary>
        /// RefreshView syncs the controls, then handlers are detached while the initial scope and
        /// book are selected, so those selections do not fire the selection handlers; they are
        /// reattached before the optional search.
        /// </summary>
        private async void PrepareControls()
        {
            RefreshView();
            RaiseChangedEvents(false);
            SetMainFilterInitialIndex();
            SetSeachWithin2InitialIndex();
            RaiseChangedEvents(true);

            if (!String.IsNullOrEmpty(ViewModel.Query))
                await Search();
            else
            {
                busyIndicator.ToggleBusyIndicator(false);
            }
        }

        /// <summary>
        /// Acts only when the scope is "Book": finds the combo item whose Value is the navigated
        /// book's UniqueId and makes it the view model's selected second-level option; the media
        /// type UI is reloaded in every case.
        /// </summary>
        private void SetSeachWithin2InitialIndex()
        {
            if (ViewModel.SelectedWithinValue != null && string.Equals(this.ViewModel.SelectedWithinValue.Text, "Book"))
            {
                var selecteBook = SelectedWithin2ComboBox.Items.Cast<SearchOptionValueViewModel>().FirstOrDefault(p => p.Value == _navigationData.Book.UniqueId);

                if (selecteBook != null)
                {
                    // Matched by Name, not by reference, because the combo may hold the separate
                    // item objects built in SetupActiveBooks.
                    var index = ViewModel.SearchWithin2SearchOption.SearchOptionValues.FindIndex(x => x.Name == selecteBook.Name);
                    this.ViewModel.ClearSelection(this.ViewModel.SearchWithin2SearchOption, index);
                    this.ViewModel.SetSearchWithin2Options();
                }
            }


            this.ViewModel.ReloadMediaTypeUI();
        }

        /// <summary>
        /// The combo's index is reused on SearchWithinSearchOption.SearchOptionValues, which holds
        /// because ResetDataContexts binds this combo to that same option.
        /// </summary>
        private void SetMainFilterInitialIndex()
        {
            // set the index to initial filter type
            var initialFilterValue =
                MainFilterComboBox.Items.Cast<SearchOptionValueViewModel>()
                    .FirstOrDefault(p => p != null && string.Equals(p.Text, ViewModel.InitialFilterType));

            if (initialFilterValue != null)
            {
                var index = MainFilterComboBox.Items.IndexOf(initialFilterValue);
                this.ViewModel.SearchWithinSearchOption.SearchOptionValues[index].IsChecked = true;
                MainFilterComboBox.SelectedIndex = index;

                this.ViewModel.SetSearchWithinOptions();
            }
        }

        private void BtFewerOptionsClick(object sender, RoutedEventArgs e)
        {
            ViewModel.MoreOptions = false;
        }

        private void BtnMoreOptionsClick(object sender, RoutedEventArgs e)
        {
            ViewModel.MoreOptions = true;
        }

        #endregion

        #region RaiseChangedEvents
        /// <summary>
        /// With true, each handler is removed before it is added, so repeated calls never attach
        /// one twice; removing a handler that is not attached has no effect. With false, the
        /// handlers are only removed.
        /// </summary>
        private void RaiseChangedEvents(bool value)
        {
            if (value)
            {
                SearchEngineRT.getInstance().getGlobalOptions().optionsModifiedEvent -= SearchOptionsModified;
                SearchEngineRT.getInstance().getGlobalOptions().optionsModifiedEvent += SearchOptionsModified;

                MainFilterComboBox.SelectionChanged -= MainFilterComboBox_SelectionChanged;
                MainFilterComboBox.SelectionChanged += MainFilterComboBox_SelectionChanged;

                SelectedWithin2ComboBox.SelectionChanged -= SelectionWithin2_SelectionChanged;
                SelectedWithin2ComboBox.SelectionChanged += SelectionWithin2_SelectionChanged;

                HighlightAndNoteTypesComboBox.SelectionChanged -= HighlightAndNoteTypesComboBox_SelectionChanged;
                HighlightAndNoteTypesComboBox.SelectionChanged += HighlightAndNoteTypesComboBox_SelectionChanged;

                HighlightAndNoteSubTypesComboBox.SelectionChanged -= HighlightAndNoteSubTypesComboBox_SelectionChanged;
                HighlightAndNoteSubTypesComboBox.SelectionChanged += HighlightAndNoteSubTypesComboBox_SelectionChanged;
            }
            else
            {
                SearchEngineRT.getInstance().getGlobalOptions().optionsModifiedEvent -= SearchOptionsModified;

                MainFilterComboBox.SelectionChanged -= MainFilterComboBox_SelectionChanged;

                SelectedWithin2ComboBox.SelectionChanged -= SelectionWithin2_SelectionChanged;

                HighlightAndNoteTypesComboBox.SelectionChanged -= HighlightAndNoteTypesComboBox_SelectionChanged;

                HighlightAndNoteSubTypesComboBox.SelectionChanged -= HighlightAndNoteSubTypesComboBox_SelectionChanged;
            }
        }
        #endregion

        #region Commands

        /// <summary>
        /// Handlers are detached while the media and document type options are updated;
        /// SearchOptionsModified then refreshes the view, which reattaches them, and searches
        /// again.
        /// </summary>
        private async void ToggleButton_OnChecked(object sender, RoutedEventArgs e)
        {
            RaiseChangedEvents(false);
            this.ViewModel.SetMediaTypeOptions();
            this.ViewModel.SetDocumentTypeOptions();
            this.SearchOptionsModified();
        }

        /// <summary>
        /// This is the click event handler for Back Button
        /// </summary>
        private async void GoBack(object sender, RoutedEventArgs e)
        {
            var originator = this._navigationData.Originator;
            // Prefers the originator's own originator, skipping one level of reader context; with
            // no originator the value is null and the helper falls back to a plain back
            // navigation.
            BookReaderNavigationData bnd = originator != null ? (originator.Originator ?? originator) : null;

            await GoToBookFromWhichSearchWasInitiated(bnd, false);
        }

        private async void CollapseSearchOnClick(object sender, RoutedEventArgs e)
        {
            // Returns to the book the search came from, in split view.
            await GoToBookFromWhichSearchWasInitiated(true);
        }

        private async Task GoToBookFromWhichSearchWasInitiated(bool splitView)
        {
            await GoToBookFromWhichSearchWasInitiated(this._navigationData.Originator, splitView);
        }

        /// <summary>
        /// A null originator means there is no reader context to return to, so the controller's
        /// back navigation is used instead.
        /// </summary>
        private async Task GoToBookFromWhichSearchWasInitiated(BookReaderNavigationData originator, bool splitView)
        {
            if (originator == null)
            {
                NavigationController.Instance.GoBack();
                return;
            }

            if (splitView)
            {
                // Only split view passes the query to the reader as the current search term.
                SearchViewModel.Instance.CurrentSearchTerm = new[] { _viewModel.Query };
            }

            originator.SplitMode = splitView;
            // Updates the book's last opened time in its group before reopening it in the reader.
            AppDataViewModel.Instance.UpdateLastOpenedTS(originator.Book, originator.Book.Group);
            await NavigationController.Instance.NavigateToBookContext(PageType.BookReader, originator);
        }

        private async void GoBackToInitiatorOnClick(object sender, RoutedEventArgs e)
        {
            await GoToBookFromWhichSearchWasInitiated(false);
        }

        private void TxtSearch_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // Keeps Query in step with the box on each text change, so Search and the options
            // handlers see the typed text.
            _viewModel.Query = txtSearch.Text;
        }

        private async void txtSearch_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                await Search();
            }
        }

        private async void TxtSearch_OnFindPressed()
        {
            await Search();
        }

        private async Task Search()
        {
            busyIndicator.ToggleBusyIndicator(true);

            // The query is saved because it is written back into the view model right after the
            // reset.
            var query = this.ViewModel.Query;

            // Reset the search before executing a new search - this may come into play later where we start multiple async searches and the state of things gets out of whack
            this._viewModel.ResetSearch();
            this.ViewModel.Query = query;

            // Logging runs after the reset and before the search, so it records the combo indexes
            // and option values as they are at that point.
            logAnalitics();

            await this.ViewModel.Search();
            // The view is refreshed after the search so the combo selections match the view
            // model's state after the search.
            RefreshView();

            busyIndicator.ToggleBusyIndicator(false);
        }

        /// <summary>
        /// Builds the analytics record: checked media and document type texts are joined with ", "
        /// (checked A and B give "A, B"), and the highlight pair and scope pair are each formatted
        /// as "first , second" from the options at the combos' selected indexes.
        /// </summary>
        private void logAnalitics()
        {
            var selectedMainFilterIndex = MainFilterComboBox.SelectedIndex;
            var selectedWittin2Index = SelectedWithin2ComboBox.SelectedIndex;

            var selectedHighlightIndex = HighlightAndNoteTypesComboBox.SelectedIndex;
            var selectedSubHighlightIndex = HighlightAndNoteSubTypesComboBox.SelectedIndex;

            var mediaTypes = new StringBuilder();

            foreach (var searchOptionValueViewModel in this.ViewModel.MediaTypeSeachOption.SearchOptionValues)
            {
                if (searchOptionValueViewModel.IsChecked)
                {
                    if (mediaTypes.Length > 0)
                        mediaTypes.Append(@", ");

                    mediaTypes.Append(searchOptionValueViewModel.Text);
                }
            }

            var documentTypes = new StringBuilder();

            foreach (var searchOptionValueViewModel in this.ViewModel.DocumentTypeSearchOption.SearchOptionValues)
            {
                if (searchOptionValueViewModel.IsChecked)
                {
                    if (documentTypes.Length > 0)
                        documentTypes.Append(@", ");

                    documentTypes.Append(searchOptionValueViewModel.Text);
                }
            }

            AnalyticsLogger.LogFindAction(
                this.ViewModel.Query,
                documentTypes.ToString(),
                mediaTypes.ToString(),
                string.Format("{0} , {1}", this.ViewModel.HighlightAndNoteTypesSearchOption.SearchOptionValues[selectedHighlightIndex].Text, this.ViewModel.HighlightAndNoteSubTypesSearchOption.SearchOptionValues[selectedSubHighlightIndex].Text),
                string.Format("{0} , {1}", this.ViewModel.SearchWithinSearchOption.SearchOptionValues[selectedMainFilterIndex].Text, this.ViewModel.SearchWithin2SearchOption.SearchOptionValues[selectedWittin2Index].Text));
        }

        private void MainFilterComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The selected index marks the chosen scope in the view model, which then rebuilds the
            // options that depend on it.
            var index = MainFilterComboBox.SelectedIndex;
            this.ViewModel.ClearSelection(this.ViewModel.SearchWithinSearchOption, index);
            this.ViewModel.SetSearchWithinOptions();
        }

        /// <summary>
        /// Runs when the global search options change and after local option edits; it refreshes
        /// the controls and searches again only when there is a query.
        /// </summary>
        private async void SearchOptionsModified()
        {
            RefreshView();

            if (!string.IsNullOrEmpty(ViewModel.Query))
                await Search();
        }
        #endregion

        #region View methods
        /// <summary>
        /// Syncs all filter controls from the view model with handlers detached: rebinds data
        /// contexts, sets each combo's selection from the view model's selected values, hides the
        /// second-level combo for the "All My Stuff" scope, then reattaches handlers.
        /// </summary>
        private void RefreshView()
        {
            RaiseChangedEvents(false);

            this.ViewModel.RefreshUIElements();
            this.ResetDataContexts();

            MainFilterComboBox.SelectedIndex = MainFilterComboBox.Items.IndexOf(ViewModel.SelectedWithinValue);

            // Matched by Name because the combo may hold the item objects built in
            // SetupActiveBooks; if none matches, the first item is selected.
            var selecteBook = SelectedWithin2ComboBox.Items.OfType<SearchOptionValueViewModel>().FirstOrDefault(x => x.Name == this.ViewModel.SelectedWithin2Value.Name);

            if (selecteBook != null)
            {
                var index = SelectedWithin2ComboBox.Items.IndexOf(selecteBook);
                SelectedWithin2ComboBox.SelectedIndex = index > 0 ? index : 0;
            }
            else
            {
                SelectedWithin2ComboBox.SelectedIndex = 0;
            }

            // IndexOf gives -1 when the selected value is not among the items, and -1 then falls
            // back to index 0.
            var selectedHighlightIndex = HighlightAndNoteTypesComboBox.Items.IndexOf(this.ViewModel.SelectedHighlightTypeValue);

            if (HighlightAndNoteTypesComboBox.Items.Count > 0)
            {
                HighlightAndNoteTypesComboBox.SelectedIndex = selectedHighlightIndex > 0 ? selectedHighlightIndex : 0;
            }

            if (HighlightAndNoteSubTypesComboBox.Items.Count > 0)
            {
                var selectedSubHighlightIndex = HighlightAndNoteSubTypesComboBox.Items.IndexOf(this.ViewModel.SelectedHighlightSubTypeValue);
                HighlightAndNoteSubTypesComboBox.SelectedIndex = selectedSubHighlightIndex > 0 ? selectedSubHighlightIndex : 0;
            }

            SelectedWithin2ComboBox.Visibility = this.ViewModel.SelectedWithinValue != null && string.Equals(this.ViewModel.SelectedWithinValue.Text, @"All My Stuff") ? Visibility.Collapsed : Visibility.Visible;

            RaiseChangedEvents(true);
        }

        /// <summary>
        /// Clearing each DataContext first means the bindings are re-evaluated even when the same
        /// option object is set again.
        /// </summary>
        private void ResetDataContexts()
        {
            this.MainFilterComboBox.DataContext = null;
            this.SelectedWithin2ComboBox.DataContext = null;
            this.HighlightAndNoteSubTypesComboBox.DataContext = null;
            this.HighlightAndNoteTypesComboBox.DataContext = null;
            this.DocumentTypes.DataContext = null;
            this.MediaTypes.DataContext = null;

            this.MainFilterComboBox.DataContext = this.ViewModel.SearchWithinSearchOption;
            var mainFilterIndex = MainFilterComboBox.Items.IndexOf(ViewModel.SelectedWithinValue);

            // At main filter index 0 the second combo lists the user's active books, built
            // locally; any other index, including -1 when the selected value is not found, binds
            // it to the view model's second-level option.
            if (mainFilterIndex != 0)
            {
                RaiseChangedEvents(false);
                this.SelectedWithin2ComboBox.DataContext = this.ViewModel.SearchWithin2SearchOption;
            }
            else
            {
                this.SetupActiveBooks();
            }

            this.HighlightAndNoteSubTypesComboBox.DataContext = this.ViewModel.HighlightAndNoteSubTypesSearchOption;
            this.HighlightAndNoteTypesComboBox.DataContext = this.ViewModel.HighlightAndNoteTypesSearchOption;
            this.DocumentTypes.DataContext = this.ViewModel.DocumentTypeSearchOption;
            this.MediaTypes.DataContext = this.ViewModel.MediaTypeSeachOption;
        }

        /// <summary>
        /// Builds the second combo's list from active books sorted by title, leaving out enterprise
        /// books whose license has expired by the last trusted server time; each entry shows the
        /// title, keeps the book's UniqueId as Value and gets a Name from GetOptionNameFor.
        /// </summary>
        private void SetupActiveBooks()
        {
            var activeBooks = AppDataViewModel.Instance.Books.Where(x => x.Status == EnumStringValue.GetStringValue(BookState.Active)).OrderBy(x => x.Title).ToList();

            var searchWithin2SearchOption = new SearchOptionViewModel
            {
                IsEnabled = true,
                IsVisible = true
            };

            var searchWithin2SearchOptionValues = new List<SearchOptionValueViewModel>();
            // The list is attached before it is filled; items added later are seen because it is
            // the same list object.
            searchWithin2SearchOption.SearchOptionValues = searchWithin2SearchOptionValues;

            foreach (var activeBook in activeBooks)
            {
                DrmAttributes d = ProductLicenseManager.Instance().playByProductId(DeviceUtils.SushiDbLocation, DeviceUtils.DeviceName, activeBook.ProductId);
                if (d.isEnterprise() && d.isExpired(DeviceUtils.LastTrustedServerTimeSec))
                {
                    // Skip expired enterprise books.
                    continue;
                }

                var sov = new SearchOptionValueViewModel()
                {
                    IsVisible = true,
                    IsChecked = false,
                    IsEnabled = true,
                    Text= activeBook.Title,
                    Value = activeBook.UniqueId,
                    Name = ViewModel.GetOptionNameFor(FSKey.FSKeyBookTitle, activeBook.UniqueId, AppResourceManager.Instance.GetLocalizedString("FSSearchWithin2"))
                };

                searchWithin2SearchOptionValues.Add(sov);
            }

            this.SelectedWithin2ComboBox.DataContext = searchWithin2SearchOption;
        }

        private void SelectionWithin2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A negative index means nothing is selected, as can happen while items are rebound,
            // so there is nothing to apply.
            if (SelectedWithin2ComboBox.SelectedIndex < 0)
                return;

            var selectedBook = (SearchOptionValueViewModel)SelectedWithin2ComboBox.Items[SelectedWithin2ComboBox.SelectedIndex];

            if (selectedBook != null)
            {

                // Mapped by Name into the view model's list, since the combo items may be separate
                // objects.
                var index = ViewModel.SearchWithin2SearchOption.SearchOptionValues.FindIndex(x => x.Name == selectedBook.Name);
                this.ViewModel.ClearSelection(this.ViewModel.SearchWithin2SearchOption, index);
                this.ViewModel.SetSearchWithin2Options();
            }
        }

        private void HighlightAndNoteSubTypesComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Handlers stay detached until SearchOptionsModified, whose RefreshView reattaches
            // them, so that refresh does not fire this handler again.
            RaiseChangedEvents(false);
            var index = HighlightAndNoteSubTypesComboBox.SelectedIndex;

            this.ViewModel.ClearSelection(this.ViewModel.HighlightAndNoteSubTypesSearchOption, index);
            this.ViewModel.SetHighlightOptions();
            this.SearchOptionsModified();
        }

        private void HighlightAndNoteTypesComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var index = HighlightAndNoteTypesComboBox.SelectedIndex;
            this.ViewModel.ClearSelection(this.ViewModel.HighlightAndNoteTypesSearchOption, index);

            // Index 1 disables the subtype combo; other indexes enable it.
            this.HighlightAndNoteSubTypesComboBox.IsEnabled = index != 1;

            // Changing the subtype index to 0 runs the subtype handler through SelectionChanged;
            // if it is already 0 no event fires, so the handler is called directly so the refresh
            // and search still happen.
            if (this.HighlightAndNoteSubTypesComboBox.SelectedIndex != 0)
            {
                this.HighlightAndNoteSubTypesComboBox.SelectedIndex = 0;
            }
            else
            {
                HighlightAndNoteSubTypesComboBox_SelectionChanged(null, null);
            }
        }
        #endregion

        #region ViewModel support
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Returns false without notifying when object.Equals finds the values equal; otherwise it
        /// stores the value and raises PropertyChanged for the calling member's name.
        /// </summary>
        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (object.Equals(storage, value))
                return false;

            storage = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// CallerMemberName fills in the calling member's name when none is passed; nothing is
        /// raised when there are no subscribers.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private void TxtSearch_OnClearButtonPressed(object sender, EventArgs e)
        {
            // Resets the view model's search state when the search box's clear button is pressed.
            ViewModel.ResetSearch();
        }
        #endregion
    }

}

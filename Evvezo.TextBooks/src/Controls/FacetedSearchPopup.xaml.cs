/*
 * A user control around a popup search box that reads and writes the shared search view model
 * singleton. Show docks the popup near the main window's right edge, opens the app bars and
 * focuses the box. Typed text is copied into the view model's Query as it changes. Pressing Return
 * or the find action runs Search, which resets the view model but keeps the query, awaits the view
 * model's search and then raises AllResultsSelected so a host can move to the full results page.
 */
namespace Evvezo.TextBooks.Controls {
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using Evvezo.Content.ViewModel;
    using Evvezo.TextBooks.Reader;
    using System.Threading.Tasks;

    /// <summary>
    /// Interaction logic for FacetedSearchPopup.xaml
    /// </summary>
    public sealed partial class FacetedSearchPopup : UserControl {
        #region Private Members

        /// <summary>
        /// Taken once from the singleton in the constructor, so this control works on state that
        /// other holders of SearchViewModel.Instance also see.
        /// </summary>
        private DataViewModel.SearchViewModel _viewModel;

        #endregion

        #region Constructors

        public FacetedSearchPopup() {
            InitializeComponent();
            this.Loaded += FacetedSearchPopup_Loaded;
            this.Unloaded += FacetedSearchPopup_Unloaded;
            _viewModel = DataViewModel.SearchViewModel.Instance;
            this.searchPopup.Opened += searchPopup_Opened;
        }

        void FacetedSearchPopup_Unloaded(object sender, RoutedEventArgs e) {
            this.searchPopup.Opened -= searchPopup_Opened;
        }

        void FacetedSearchPopup_Loaded(object sender, RoutedEventArgs e) {
            txtSearch.Focus();
        }

        void searchPopup_Opened(object sender, object e) {
            // Clearing the DataContext first matters because assigning the same instance again
            // does not count as a change, so bindings would not refresh.
            this.DataContext = null;
            this.DataContext = _viewModel;
            // Puts the last query back in the box each time the popup opens.
            txtSearch.Text = _viewModel.Query;
            txtSearch.Focus();
        }

        #endregion

        #region Public Members

        public delegate void PageSelectionChanged(object sender, PageChangedEventArgs events);
        public event PageSelectionChanged SelectionChanged;

        public bool IsOpen {
            get { return this.searchPopup.IsOpen; }
            set {
                this.searchPopup.IsOpen = value;
                if (this.searchPopup.IsOpen) {
                    this.DataContext = DataViewModel.SearchViewModel.Instance;
                }
            }
        }

        /// <summary>
        /// Gotos the expanded search page.
        /// </summary>
        public delegate void AllResultsSelectedEventHandler();

        /// <summary>
        /// Occurs when [all results selected].
        /// </summary>
        public event AllResultsSelectedEventHandler AllResultsSelected;

        /// <summary>
        /// Show this instance.
        /// </summary>
        public void Show() {
            MainWindow mainWindow = ApplicationShell.Instance.MainWindow;

            // With no main window the call does nothing and the popup stays closed.
            if (mainWindow != null) {
                if (!mainWindow.AreAppBarsOpen) {
                    mainWindow.ShowAppBars();
                }
                this.searchPopup.Placement = PlacementMode.Right;
                this.searchPopup.PlacementTarget = mainWindow;
                // Right placement puts the popup's left edge at the window's right edge; a popup
                // 400 wide gets offset -440, so its right edge sits 40 inside the window.
                this.searchPopup.HorizontalOffset = -searchPopup.Width - 40;
                this.searchPopup.VerticalOffset = 110;
                this.searchPopup.IsOpen = true;
                this.txtSearch.SetFocus();
            }
        }

        /// <summary>
        /// Show this instance and perform a search for the specified value.
        /// </summary>
        /// <param name="initialSearchTerm">The initial search term.</param>
        public async void Show(string initialSearchTerm) {
            // The text must be set before Search, which reads the query from the box; this method
            // is async void, so callers cannot await the search.
            this.txtSearch.Text = initialSearchTerm;
            this.Show();
            await Search();
        }

        /// <summary>
        /// Hide this instance.
        /// </summary>
        public void Hide() {
            this.searchPopup.IsOpen = false;
        }

        #endregion

        #region Event Handlers

        private async void txtSearch_KeyUp(object sender, KeyEventArgs e) {
            // Other keys do nothing here; live typing is handled by TxtSearch_OnTextChanged.
            if (e.Key == Key.Return) {
                await Search();
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Search for the query.
        /// </summary>
        private async Task Search() {
            // ResetSearch may clear Query, so the query is saved and put back after it: "cells"
            // goes in, the reset runs, and Query is "cells" again.
            _viewModel.Query = txtSearch.Text;
            var query = _viewModel.Query;
            _viewModel.ResetSearch();
            _viewModel.Query = query;
            _viewModel.PageSize = 0;
            await _viewModel.Search();
            // Runs only after the awaited search has finished.
            GotoExpandedSearchPage();
        }

        private void GotoExpandedSearchPage() {
            // Go to full expanded search page
            if (AllResultsSelected != null) {
                AllResultsSelected();
            }
        }

        #endregion

        private void TxtSearch_OnTextChanged(object sender, TextChangedEventArgs e) {
            // An empty box clears the limited results but leaves Query at its last value.
            if (!string.IsNullOrEmpty(txtSearch.Text)) {
                _viewModel.Query = txtSearch.Text;
            }
            else {
                _viewModel.LimitedSearchResults.Clear();
            }
        }

        private void TxtSearch_OnFindPressed() {
            // Starts the same search as Return without waiting for it to finish.
            Search();
        }

        private void TxtSearch_OnClearButtonPressed(object sender, EventArgs e) {
            // The view model is reset before the box is emptied.
            _viewModel.ResetSearch();
            txtSearch.Text = string.Empty;
        }
    }
}

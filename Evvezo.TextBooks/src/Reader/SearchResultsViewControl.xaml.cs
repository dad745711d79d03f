using System;
using System.Windows.Controls;
using DataViewModel.Model;

namespace Evvezo.TextBooks.View
{
    /// <summary>
    /// The list of search hits of the view model in its DataContext (SearchResults); picking a hit
    /// raises SearchResultClicked with it.
    /// </summary>
    public partial class SearchResultsViewControl : UserControl
    {
        public event Action<SearchResult> SearchResultClicked;

        public SearchResultsViewControl()
        {
            InitializeComponent();
        }

        private void ResultsList_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var result = resultsList.SelectedItem as SearchResult;
            if (result == null)
            {
                return;
            }

            // The selection is cleared so that picking the same hit again raises the event again.
            resultsList.SelectedIndex = -1;

            var handler = SearchResultClicked;
            if (handler != null)
            {
                handler(result);
            }
        }
    }
}

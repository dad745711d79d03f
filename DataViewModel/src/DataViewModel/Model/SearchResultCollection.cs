/*
 * Observable list of search results that knows the total count, offers a load-more event and
 * carries a cancellation source.
 */
using DataViewModel;
using System.Collections.ObjectModel;
using System.Threading;
using System.Windows;

namespace DataViewModel.Model
{
    public class SearchResultCollection : ObservableCollection<SearchResult>
    {
        public delegate int LoadMoreResults(int index, CancellationToken cancellationToken);
        public event LoadMoreResults LoadMore;
        public int TotalItems { get; set; }

        public bool HasMoreItems
        {
            // 20 of 50 loaded gives true; a TotalItems left at 0 gives false.
            get { return Count < TotalItems; }
        }

        public CancellationTokenSource CancellationTokenSource = new CancellationTokenSource();
    }
}

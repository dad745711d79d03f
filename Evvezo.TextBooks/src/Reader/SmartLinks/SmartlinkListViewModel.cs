/*
 * Expands a smart-search link in a bound list into one entry per search result, and collapses it
 * back on the next update. UpdateSmartSearch first removes earlier result entries and puts the
 * previously expanded search link back at its remembered index. It then replaces the new search
 * link with its results at that same position. LastExpandedSearchSmartlink is the state carried
 * from one call to the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Evvezo.Analytics;
using Evvezo.DataAccess.BookReader;
using System.Collections.ObjectModel;
using DataViewModel;
using DataViewModel.Model;

namespace Evvezo.TextBooks.Reader.SmartLinks
{
    public class SmartlinkListViewModel
    {
        #region private members
        private ObservableCollection<SmartLinkBaseObject> _listSource;
        /// <summary>
        /// The index and link removed by the last expansion, kept so the link can be put back
        /// before the next expansion.
        /// </summary>
        private Tuple<int, SmartLinkBaseObject> _lastExpandedSearchSmartlink;
        #endregion

        #region public properties
        public ObservableCollection<SmartLinkBaseObject> ListSource
        {
            get { return _listSource; }
            set { _listSource = value; }
        }

        public Tuple<int, SmartLinkBaseObject> LastExpandedSearchSmartlink
        {
            get { return _lastExpandedSearchSmartlink; }
            set { _lastExpandedSearchSmartlink = value; }
        }
        #endregion

        #region interface
        public void UpdateSmartSearch(SmartLinkBaseObject searchSmartlink, SearchResultCollection searchResults)
        {
            if (ListSource == null)
            {
                return;
            }

            CleanSmartSearchResults();

            if (LastExpandedSearchSmartlink != null)
            {
                ListSource.Insert(LastExpandedSearchSmartlink.Item1, LastExpandedSearchSmartlink.Item2);
            }


            var rootIndex = ListSource.IndexOf(searchSmartlink);
            if (rootIndex < 0)
            {
                return;
            }
            LastExpandedSearchSmartlink = new Tuple<int, SmartLinkBaseObject>(rootIndex, searchSmartlink);

            // Result page numbers are shifted down by one, so a PageNumber of 12 becomes a
            // GoToPage of 11.
            IEnumerable<SmartSearchResultSmartLink> expandedSearch = searchResults.Select(x => new SmartSearchResultSmartLink()
            {
                ProductId = x.ProductId,
                BookName = x.BookName,
                PageLabel = x.SearchResultTitle,
                GoToPage = x.PageNumber - 1
            });
            
            foreach (SmartSearchResultSmartLink result in expandedSearch)
            {
                // Inserting at an increasing index keeps the results in order and pushes the
                // search link down: for [A,S,B] with results R1,R2 this gives [A,R1,R2,S,B], and
                // then S is removed.
                ListSource.Insert(rootIndex++, result);
            }
            ListSource.Remove(searchSmartlink);
        }

        private void CleanSmartSearchResults()
        {
            // The matches are copied to a list first, because removing items from the collection
            // while enumerating it would throw.
            List<SmartLinkBaseObject> listToRemove = ListSource.Where(p => p is SmartSearchResultSmartLink).ToList();
            foreach (SmartLinkBaseObject linkToRemove in listToRemove)
            {
                ListSource.Remove(linkToRemove);
            }
        }
        #endregion
    }
}

/*
 * Fills in the page label, chapter title and display title of search results from a book's stored
 * page and section data. UpdateSearchResultWithDbInfo skips results that already have a title.
 * Otherwise it loads the book's pages and sections into two caches keyed by product id, if they
 * are not there yet. It then looks up the page label by exact absolute page number and the chapter
 * by page range, and formats the title from both.
 */
using System.Collections.Generic;
using System.Linq;
using DataViewModel.Model;
using Evvezo.DataAccess;
using Evvezo.DataAccess.BookReader;
using AppResources.Localized;

namespace Evvezo.Content.ViewModel
{
    public class SearchResultEnhancer
    {
        private readonly CustomDataStore _customDataStore = CustomDataStore.Instance;
        private readonly BookReaderStore _bookReaderStore = BookReaderStore.Instance;

        /// <summary>
        /// Both caches are filled together in UpdateCache and nothing in this class removes
        /// entries, so each book is read from the stores at most once per instance.
        /// </summary>
        private readonly Dictionary<string, IEnumerable<ContentPageDAO>> _resultsPagesCache = new Dictionary<string, IEnumerable<ContentPageDAO>>();
        private readonly Dictionary<string, IEnumerable<EnhancedContentSectionDAOView>> _resultsChapterCache = new Dictionary<string, IEnumerable<EnhancedContentSectionDAOView>>(); 

        public void UpdateSearchResultWithDbInfo(SearchResult newResult)
        {
            // A non-empty title marks a result as already enhanced, so repeat calls leave it
            // untouched.
            if (!string.IsNullOrEmpty(newResult.SearchResultTitle))
            {
                return;
            }

            // When a product has no content id, nothing is cached for it, so the store lookup is
            // repeated on each call and both lookups return empty strings.
            if (!_resultsPagesCache.ContainsKey(newResult.ProductId) || !_resultsChapterCache.ContainsKey(newResult.ProductId))
            {
                UpdateCache(newResult.ProductId);
            }

            UpdateChapterAndPage(newResult);
        }

        protected void UpdateCache(string productId)
        {
            int contentId = _bookReaderStore.SelectContentIdByProductId(productId);
            // A content id of zero or less is treated as no matching book.
            if (contentId > 0)
            {
                // Dictionary.Add throws on an existing key, so this relies on the caller reaching
                // here only when the key is missing.
                _resultsPagesCache.Add(productId, _customDataStore.GetContentPagesForBook(contentId));
                _resultsChapterCache.Add(productId, _customDataStore.LoadContentSectionDAOsForContentId(contentId));
            }
        }

        private void UpdateChapterAndPage(SearchResult newResult)
        {
            // The page label is set first because the title format below reads it.
            newResult.PageLabel = GetPageLabelFromPageNumber(newResult.ProductId, newResult.PageNumber);
            newResult.Chapter.Title = GetTitleForPageNumber(newResult.ProductId, newResult.PageNumber);
            // Setting SearchResultTitle here is what makes later calls for this result return
            // early.
            newResult.SearchResultTitle = string.Format(Strings.SearchResults_TitleFormat, 
                newResult.Chapter.Title, ", ", newResult.PageLabel);
        }

        /// <summary>
        /// Returns the first section whose inclusive absolute page range covers pageNumber. With
        /// nested sections that means the first listed wins, so pages 10–20 and 12–15 both match
        /// page 12. Returns an empty string when no section matches or the book is not cached.
        /// </summary>
        protected string GetTitleForPageNumber(string productId, int pageNumber)
        {
            if (!_resultsChapterCache.ContainsKey(productId))
            {
                return string.Empty;
            }
            EnhancedContentSectionDAOView contentSection = _resultsChapterCache[productId].
                FirstOrDefault(p => pageNumber >= p.FirstAbsPageForSection 
                && pageNumber <= p.LastAbsPageForSection);

            if (contentSection == null)
            {
                return string.Empty;
            }
            return contentSection.LongLabel;
        }

        protected string GetPageLabelFromPageNumber(string productId, int pageNumber)
        {
            string pageLabel = string.Empty;
            if (!_resultsPagesCache.ContainsKey(productId))
            {
                return pageLabel;
            }
            // Only an exact absolute page match counts, and the first match wins. A page not in
            // the list leaves the label empty.
            ContentPageDAO contentPage = _resultsPagesCache[productId].
                FirstOrDefault(p => p.Absolute_page_number == pageNumber);

            if (contentPage != null)
            {
                pageLabel = contentPage.Page_label;
            }
            return pageLabel;
        }
    }
}

namespace NativeReader
{
    using System;
    using NativeEngine;

    public sealed partial class SearchEngineRT
    {
        private static SearchEngineRT singleton;

        private unsafe SearchEngineRT()
        {
            this.m_searchEngineCPP = Module1.NewSearchEngine();
        }

        /// <summary>
        /// The engine is created on first call; later calls return that same object.
        /// </summary>
        public static SearchEngineRT getInstance()
        {
            if (singleton == null)
                SearchEngineRT.singleton = new SearchEngineRT();

            return SearchEngineRT.singleton;
        }

        /// <summary>
        /// Searches the page text of the given books for the query and raises searchResultProcessed
        /// for each hit, one per page that holds it. Returns the number of hits. The results of the
        /// previous search are released first.
        /// </summary>
        public unsafe int search(string query, BookMetadata[] books)
        {
            Module1.ClearSearchResults((BaseSearchEngine*) m_searchEngineCPP);
            foreach (BookMetadata book in books)
            {
                Module1.SearchBook((BaseSearchEngine*) m_searchEngineCPP, query, book.m_pdfFileName, book.m_productId);
            }
            int numResults = getNumResults();
            for (int index = 0; index < numResults; index++)
            {
                this.triggerSearchREsultProcessed(index, new SearchResult(Module1.GetSearchResult((BaseSearchEngine*) m_searchEngineCPP, index)));
            }
            return numResults;
        }

        private unsafe void Cleanup()
        {
            if (this.m_searchResultObserver != null)
            {
                Module1.DeleteSearchResultObserver(this.m_searchResultObserver);
                this.m_searchResultObserver = null;
            }
            if (this.m_searchEngineCPP != null)
            {
                Module1.DeleteSearchEngine((BaseSearchEngine*) m_searchEngineCPP);
                this.m_searchEngineCPP = null;
            }
            if (this.m_journalOptions != null)
            {
                this.m_journalOptions.Dispose();
                this.m_journalOptions = null;
            }
            if (this.m_globalOptions != null)
            {
                this.m_globalOptions.Dispose();
                this.m_globalOptions = null;
            }
        }
    }

    public sealed partial class SmartSearchEngineRT
    {
        private unsafe void Cleanup()
        {
            if (this.m_searchResultObserver != null)
            {
                Module1.DeleteSearchResultObserver(this.m_searchResultObserver);
                this.m_searchResultObserver = null;
            }
            if (this.m_smartSearchEngineCPP != null)
            {
                Module1.DeleteSearchEngine((BaseSearchEngine*) m_smartSearchEngineCPP);
                this.m_smartSearchEngineCPP = null;
            }
        }
    }

    public sealed partial class SearchResultContainerRT
    {
        /// <summary>
        /// Frees the container only; the engine belongs to whoever created it.
        /// </summary>
        private unsafe void Cleanup()
        {
            if (this.m_searchResultContainerCPP != null)
            {
                Module1.DeleteSearchResultContainer(this.m_searchResultContainerCPP);
                this.m_searchResultContainerCPP = null;
            }
            this.m_searchEngineCPP = null;
        }
    }
}

// Stand-in for the native C++ PDF/DRM engine behind NativeReader: its search engine and search options,
// which are not in the tree and can't be had. It searches the page text of the books it can open
// without a key (through PDFium); a book with a licence, or one that needs a key, gives no results.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using NativeEngine;

namespace NativeReader
{
    internal static unsafe partial class Module1
    {
        internal static SearchEngine* NewSearchEngine()
        {
            SearchEngine* engine = (SearchEngine*)NativeMemory.AllocZeroed((nuint)sizeof(SearchEngine));
            engine->engine.results = Keep(new List<IntPtr>());
            return engine;
        }

        internal static void DeleteSearchEngine(BaseSearchEngine* engine)
        {
            ClearSearchResults(engine);
            Release(engine->results);
            NativeMemory.Free(engine);
        }

        internal static void DeleteSearchResultObserver(SearchResultObserverWin* observer)
        {
            Release(observer->engine);
            NativeMemory.Free(observer);
        }

        internal static void DeleteSearchResultContainer(ISearchResultContainer* container)
        {
            NativeMemory.Free(container);
        }

        /// <summary>Frees the results of the last search; SearchResult wrappers of them must not be used after this.</summary>
        internal static void ClearSearchResults(BaseSearchEngine* engine)
        {
            List<IntPtr> results = Held<List<IntPtr>>(engine->results);
            foreach (IntPtr result in results)
            {
                NativeEngine.SearchResult* searchResult = (NativeEngine.SearchResult*)result;
                DeleteNativeString(searchResult->productId);
                NativeMemory.Free(searchResult);
            }
            results.Clear();
        }

        /// <summary>Adds one result for each page whose text holds the query, ignoring case.</summary>
        internal static void SearchBook(BaseSearchEngine* engine, string query, string pdfFileName, string productId)
        {
            if (string.IsNullOrWhiteSpace(query) || HasLicense(productId))
                return;
            PdfDocument document = PdfDocument.Open(pdfFileName);
            if (document == null)
                return;
            List<IntPtr> results = Held<List<IntPtr>>(engine->results);
            for (int pageNumber = 1; pageNumber <= document.PageCount; pageNumber++)
            {
                string text = document.GetPageText(pageNumber);
                if (text == null || text.IndexOf(query.Trim(), StringComparison.CurrentCultureIgnoreCase) < 0)
                    continue;
                NativeEngine.SearchResult* result = (NativeEngine.SearchResult*)NativeMemory.AllocZeroed((nuint)sizeof(NativeEngine.SearchResult));
                result->absolutePageNumber = pageNumber;
                result->fields = SearchResultField.CONTENTS;
                result->productId = NewNativeString(productId);
                results.Add((IntPtr)result);
            }
        }

        internal static NativeEngine.SearchResult* GetSearchResult(BaseSearchEngine* engine, int index)
        {
            return (NativeEngine.SearchResult*)Held<List<IntPtr>>(engine->results)[index];
        }

        internal static int bjr(BaseSearchEngine* engine)
        {
            return Held<List<IntPtr>>(engine->results).Count;
        }

        /// <summary>The stand-in keeps no search state beyond each engine's results.</summary>
        internal static void TerminateSearch()
        {
        }

        internal static void aco(SmartSearchEngine* engine, int currentTermId)
        {
            engine->currentTermId = currentTermId;
        }

        internal static void acn(SmartSearchEngine* engine, int currentBookId)
        {
            engine->currentBookId = currentBookId;
        }

        // Search results.

        internal static int abp(NativeEngine.SearchResult* result) { return result->absolutePageNumber; }
        internal static int abx(NativeEngine.SearchResult* result) { return result->highlightId; }
        internal static int abt(NativeEngine.SearchResult* result) { return result->highlightOrStickyNoteType; }
        internal static bool bjq(NativeEngine.SearchResult* result, SearchResultField field) { return (result->fields & field) != 0; }
        internal static bool abw(NativeEngine.SearchResult* result) { return result->bookmarked != 0; }
        internal static string GetSearchResultProductId(NativeEngine.SearchResult* result) { return ReadNativeString(result->productId); }

        // Search options.

        private static NativeEngine.Options* NewOptions(int scopeId)
        {
            NativeEngine.Options* options = (NativeEngine.Options*)NativeMemory.AllocZeroed((nuint)sizeof(NativeEngine.Options));
            options->scopeId = scopeId;
            return options;
        }

        internal static NativeEngine.Options* bjy(int productId) { return NewOptions(productId); }
        internal static NativeEngine.Options* bjz(int currentTermId) { return NewOptions(currentTermId); }
        internal static NativeEngine.Options* bka() { return NewOptions(0); }
        internal static NativeEngine.Options* bkb() { return NewOptions(0); }
        internal static void bju(NativeEngine.Options* options) { options->scopeId = 0; }
        internal static void bjv(NativeEngine.Options* options) { options->savedScopeId = options->scopeId; }
        internal static void bjw(NativeEngine.Options* options) { options->scopeId = options->savedScopeId; }

        internal static void bjx(NativeEngine.Options* options, NativeEngine.Options* otherOptions)
        {
            options->scopeId = otherOptions->scopeId;
        }

        internal static void* acy(NativeEngine.Options* options, uint A_0)
        {
            if ((A_0 & 1) != 0)
            {
                NativeMemory.Free(options);
            }
            return options;
        }

        internal static void* acx(OptionsObserverWin* observer, uint A_0)
        {
            if ((A_0 & 1) != 0)
            {
                Release(observer->options);
                NativeMemory.Free(observer);
            }
            return observer;
        }

        internal static int aby(NativeEngine.SearchOption* option) { return option->type; }
        internal static bool acc(NativeEngine.SearchOption* option) { return option->visible != 0; }
        internal static bool acb(NativeEngine.SearchOption* option) { return option->active != 0; }
        internal static std.ai* aca(NativeEngine.SearchOption* option) { return option->values; }
        internal static NativeEngine.SearchOptionValue* bkh(NativeEngine.SearchOption* option) { return option->selected; }
        internal static uint adt(std.ai* values) { return values == null ? 0u : values->count; }
        internal static NativeEngine.SearchOptionValue** adu(std.ai* values, uint index) { return values->items + index; }
        internal static bool acd(NativeEngine.SearchOptionValue* value) { return value->visible != 0; }
        internal static bool ace(NativeEngine.SearchOptionValue* value) { return value->active != 0; }
        internal static bool acf(NativeEngine.SearchOptionValue* value) { return value->isChecked != 0; }
        internal static int ach(NativeEngine.SearchOptionValue* value) { return value->value; }
    }
}

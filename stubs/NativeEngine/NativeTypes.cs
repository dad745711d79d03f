// Stand-in for the native C++ PDF/DRM engine behind NativeReader (its MuPDF-based books and pages, the
// Sushi licence client, the search engine), which is not in the tree and can't be had. These are the
// native structs the managed wrappers hold pointers to. The C++ engine's global types live here in
// namespace NativeEngine, so that names such as SearchResult, Options or BookMetadata don't land in the
// program's global namespace. Managed state is kept behind a GCHandle (an IntPtr field).
using System;

namespace Kakai
{
    /// <summary>The engine's book: the opened PDF and the default highlight type.</summary>
    internal struct Book
    {
        public IntPtr document;
        public uint defaultHighlightType;
    }

    /// <summary>A MuBook starts with its Book, so a MuBook* is read as a Book*.</summary>
    internal struct MuBook
    {
        public Book book;
    }

    /// <summary>
    /// One loaded page: the book and document it belongs to, the images drawn onto it, and its
    /// highlights and search-term marks.
    /// </summary>
    internal unsafe struct MuPage
    {
        public IntPtr document;
        public int pageNumber;
        public IntPtr images;
        public Book* book;
        public IntPtr marks;
    }
}

namespace std
{
    internal struct NativeString
    {
        public IntPtr chars;
    }

    internal struct NativeLicenses
    {
        public IntPtr store;
    }

    /// <summary>vector&lt;SearchOptionValue*&gt;.</summary>
    internal unsafe struct ai
    {
        public uint count;
        public NativeEngine.SearchOptionValue** items;
    }
}

namespace NativeEngine
{
    /// <summary>The answer to a licence play: whether the product has a licence, and the last result code.</summary>
    internal struct EvvezoDrmResult
    {
        public int hasLicense;
        public int resultCode;
    }

    internal unsafe struct EvvezoProcessTokenResult
    {
        public int errorCode;
        public std.NativeString* errorMsg;
        public std.NativeString* license;
    }

    internal unsafe struct BookMetadata
    {
        public std.NativeString* pdfFileName;
        public std.NativeString* productId;
        public std.NativeString* name;
        public int pageCount;
    }

    /// <summary>The caller's Bgra32 buffer a page renders into.</summary>
    internal struct PageSurface
    {
        public int width;
        public int height;
        public IntPtr pixels;
    }

    internal enum SearchResultField
    {
        CONTENTS = 1,
        KEYWORDS = 2
    }

    public unsafe struct SearchResult
    {
        internal int absolutePageNumber;
        internal int highlightId;
        internal int highlightOrStickyNoteType;
        internal SearchResultField fields;
        internal int bookmarked;
        internal std.NativeString* productId;
    }

    public struct SearchOptionValue
    {
        internal int value;
        internal int visible;
        internal int active;
        internal int isChecked;
    }

    public unsafe struct SearchOption
    {
        internal int type;
        internal int visible;
        internal int active;
        internal std.ai* values;
        internal SearchOptionValue* selected;
    }

    /// <summary>Search options: the scope searched (a book or term id, 0 for all) and the saved state.</summary>
    public struct Options
    {
        internal int scopeId;
        internal int savedScopeId;
    }

    internal struct OptionsObserverWin
    {
        public IntPtr options;
    }

    /// <summary>Holds the results of the last search (a list of SearchResult*).</summary>
    internal struct BaseSearchEngine
    {
        public IntPtr results;
    }

    internal struct SearchEngine
    {
        public BaseSearchEngine engine;
    }

    internal struct SmartSearchEngine
    {
        public BaseSearchEngine engine;
        public int currentTermId;
        public int currentBookId;
    }

    internal struct SearchResultObserverWin
    {
        public IntPtr engine;
    }

    internal struct ISearchResultContainer
    {
        public IntPtr results;
    }
}

using System;

namespace NativeReader
{
    //delegates
    public delegate void SearchResultProcessed(int index, SearchResult searchResult);
    public delegate void OptionsModified();

    /// <summary>
    /// What SearchEngineRT and SmartSearchEngineRT have in common, so either engine can deliver
    /// results to the same code.
    /// </summary>
    public interface ISearchEngineRT
    {
        int getNumResults();
        int getSearchEnginePtrCPP();
        void triggerSearchREsultProcessed(int index, SearchResult searchResult);
        event SearchResultProcessed searchResultProcessed;
    }

    /// <summary>
    /// A rectangle in page or surface pixels, copied field by field from the native MuRect.
    /// </summary>
    public sealed class Rect
    {
        public int x;
        public int y;
        public int width;
        public int height;
    }

    /// <summary>
    /// A highlight of a page's text. The positions are the text positions of its first and last
    /// characters, as stored and synced: {"textTokenIndex":word,"textSpanIndex":character}.
    /// </summary>
    public sealed class Highlight
    {
        public int highlightId;
        public int highlightType;
        public string text;
        public int PageNumber;
        public string startPosition;
        public string endPosition;
    }

    /// <summary>
    /// A picture of a page: its bounds in page points and its Bgra32 pixels (pixelWidth * 4 bytes a
    /// row).
    /// </summary>
    public sealed class PagePicture
    {
        public int x;
        public int y;
        public int width;
        public int height;
        public int pixelWidth;
        public int pixelHeight;
        public byte[] pixels;
    }

    /// <summary>
    /// The book as the native engine opens it. A page count of -1 means unknown; the Book
    /// constructor writes the count of the opened PDF back here.
    /// </summary>
    public sealed class BookMetadata
    {
        public string m_pdfFileName;
        public string m_productId;
        public int m_pageCount;
        public string m_name;
    }

    /// <summary>
    /// A licence as stored in the license table; licenseUpdate is 1 when it replaces an earlier
    /// licence of the same product.
    /// </summary>
    public sealed class ProductLicense
    {
        public string productId;
        public string licenseInfo;
        public int licenseUpdate;
    }

    /// <summary>
    /// The licence server's answer to a business token; errorCode 0 means success, and license
    /// then holds the licence to store.
    /// </summary>
    public sealed class EvvezoProcessBusinessTokenResult
    {
        public int errorCode;
        public string errorMsg;
        public string license;
    }
}

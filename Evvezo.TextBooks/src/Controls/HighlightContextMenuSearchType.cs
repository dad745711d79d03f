namespace Evvezo.TextBooks.Controls
{
    /// <summary>
    /// Where the highlight context menu's search looks for the highlighted text.
    /// </summary>
    public enum HighlightContextMenuSearchType
    {
        Web,
        Wikipedia,
        Book
    }
}

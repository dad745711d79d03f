namespace Misc
{
    public enum BookDownloadEventType
    {
        /// <summary>
        /// Undefined is pinned at -1 so the real event kinds start at zero.
        /// </summary>
        Undefined = -1,
        ProgressChange,
        StatusChange,
        SearchIndexChange,
        EnhancedContentChange,
        // Other names the program uses for the same events; each shares its event's description.
        Item = StatusChange,
        Completed = StatusChange,
        BOOK_DOWNLOAD_COMPLETE = StatusChange,
        BOOK_DOWNLOAD_UPDATE = ProgressChange,
        ContentDataProcessing = EnhancedContentChange
    }
}

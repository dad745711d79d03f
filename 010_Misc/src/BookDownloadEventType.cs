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
        EnhancedContentChange
    }
}

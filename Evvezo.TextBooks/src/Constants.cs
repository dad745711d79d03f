namespace Evvezo.TextBooks
{
    /// <summary>
    /// Keys of the program's settings (CommonSettings).
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// The date the first-time highlight info was shown; blank until then.
        /// </summary>
        public const string FRIST_CLICK_HIGHLIGHT_INFO = "first_click_highlight_info";
    }
}

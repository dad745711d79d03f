using System.Runtime.InteropServices;

namespace Evvezo.TextBooks.Common
{
    public static class Utils
    {
        [DllImport("wininet.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern bool DeleteUrlCacheEntry(string lpszUrlName);

        /// <summary>
        /// Drops the system's cached copy of a page before it is opened, so a cached redirect is
        /// not followed. A page that is not cached is left as it is.
        /// </summary>
        public static void RemoveBrowserCache(string url)
        {
            DeleteUrlCacheEntry(url);
        }
    }
}

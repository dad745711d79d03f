using System.Linq;
using System.Web;
using Evvezo.Analytics;

namespace Evvezo.TextBooks.WebViewer
{
    /// <summary>
    /// The object a web viewer page reaches as evvezoNativeLogger: the page's
    /// window.evvezoProcessUrl(url) hands it a URL whose query holds the analytics fields, which
    /// are logged as one web analytics item.
    /// </summary>
    public class WebAnalyticsLogger
    {
        public static readonly WebAnalyticsLogger Instance = new WebAnalyticsLogger();

        public void ProcessUrl(string url)
        {
            var queryStart = url.IndexOf('?');
            var query = HttpUtility.ParseQueryString(queryStart >= 0 ? url.Substring(queryStart + 1) : string.Empty);
            var parameters = query.AllKeys.Where(key => key != null).ToDictionary(key => key, key => query[key]);
            AnalyticsLogger.LogWebViewUrl(url, parameters);
        }
    }
}

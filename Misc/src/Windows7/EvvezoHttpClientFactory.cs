namespace Misc.Windows7
{
    public class EvvezoHttpClientFactory
    {
        public static IEvvezoHttpClient GetHttpClientForUrl(string url)
        {
            var client = new EvvezoHttpClient(url);
            client.InitializeInnerClient();
            return client;
        }

        /// <summary>
        /// The credentials are set before the inner client is built, because it fixes the
        /// Authorization header from them.
        /// </summary>
        public static IEvvezoHttpClient GetHttpClientForUrl(string url, string user, string password)
        {
            var client = new EvvezoHttpClient(url);
            client.SetCredentials(user, password);
            client.InitializeInnerClient();
            return client;
        }
    }
}

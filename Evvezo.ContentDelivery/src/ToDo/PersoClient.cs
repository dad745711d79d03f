/*
 * Fetches a device's offline personality from a service, returning the raw response body, or null
 * if building or sending the request throws.
 */
using System;
using System.Threading.Tasks;
using Misc;
using Misc.Windows7;
using Evvezo.ContentDelivery.Registration;

namespace Evvezo.ContentDelivery.ToDo
{
    public class PersoClient
    {
        private readonly PreregistrationUtils _preregistrationUtils;

        public PersoClient(PreregistrationUtils preregistrationUtils)
        {
            _preregistrationUtils = preregistrationUtils;
        }


        public async Task<string> GetOfflinePersonality(string uri, string token)
        {
            try
            {
                // For uri U and token T this gives U?deviceId=<device id>&token=T, with the token
                // inserted as given.
                var url = string.Format("{0}?deviceId={1}&token={2}", uri, DeviceUtils.DeviceId, token);

                // The wrapper is disposed after the awaited body is read; exceptions are logged,
                // not rethrown, so callers must treat null as failure.
                using (var clientWrapper = EvvezoHttpClientFactory.GetHttpClientForUrl(url))
                {
                    clientWrapper.AddHeader("Accept", "application/json; charset=UTF-8");
                    var persoResponseString = await clientWrapper.GetAsync();
                    return persoResponseString;
                }
            }
            catch (Exception ex)
            {
                LoggerFactory.Logger.LogError(ex);
            }
            return null;
        }
    }
}

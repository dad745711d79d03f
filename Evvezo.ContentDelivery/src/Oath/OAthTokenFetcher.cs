/*
 * Fetches an OAuth request token for a preregistered device and stores the outcome on the given
 * PreregistrationUtils rather than returning it. The call does nothing when a result is already
 * cached, unless forceUpdate clears it, or when no preregistration data exists. Otherwise it
 * builds the request URL from configured resources, the device name and the registration ticket.
 * It signs a GET with HMAC-SHA1 and sends it with an OAuth authorization header. A response body
 * becomes the result, an HTTP error records the WWW-Authenticate header instead, and every other
 * exception is logged and swallowed.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Net.Http;
using Evvezo.ContentDelivery.Registration;
using Misc;
using AppResources;

namespace Evvezo.ContentDelivery.Oath
{
    class OAthTokenFetcher
    {
        public async Task GetRequestToken(PreregistrationUtils preregistrationUtils, bool forceUpdate=false)
        {
            try
            {

                if (forceUpdate)
                {
                    //Force an update while the calling operation is started
                    preregistrationUtils.SessionOAthResult = null;
                }
                // With a cached result the method returns without a network call. Callers must
                // pass forceUpdate to get a new token.
                if (null != preregistrationUtils.SessionOAthResult)
                    return;

                string baseUri = AppResourceManager.Instance.AuthBaseURL;
                string requestUri = AppResourceManager.Instance.GetRequestTokenURL;
                string deviceName = DeviceUtils.DeviceName;
                Dictionary<string, object> jsonObj = preregistrationUtils.PreregistrationData;
                // Without preregistration data nothing is requested, and SessionOAthResult stays
                // as it was.
                if (jsonObj == null) { 
                    return;
                }
                // Both keys must be present. A missing key throws KeyNotFoundException, which the
                // outer handler logs, and no request is sent.
                string registractionTicket = jsonObj["registrationTicket"].ToString();
                string da = jsonObj["da"].ToString();
                string myKey = "myKey";

                // The configured format string receives, in order, the base URL, the request path,
                // the device name and the registration ticket.
                string estore_url = string.Format(AppResourceManager.Instance.GetRequestTokenURLFormat,
                                                                                                       baseUri,
                                                                                                       requestUri,
                                                                                                       deviceName,
                                                                                                registractionTicket);

                Uri RequestUri = new Uri(estore_url);
                // The signature covers the full request URL, the fixed key string, the "da" value,
                // empty token values and the GET method. A fresh timestamp and nonce on each call
                // give every request a new signature. authorizationHeaderParams receives the
                // header text sent below.
                OAuthBase OAuthHelper = new OAuthBase();
                string normalizedUrlstring, normalizedParameterstring, authorizationHeaderParams;

                /*Request access*/
                OAuthHelper.GenerateSignature(RequestUri,
                                              myKey,
                                             da,
                                             string.Empty, string.Empty, "GET",
                                             OAuthHelper.GenerateTimeStamp(),
                                             OAuthHelper.GenerateNonce(),
                                             OAuthBase.SignatureTypes.HMACSHA1, out normalizedUrlstring, out normalizedParameterstring,
                                             out authorizationHeaderParams);
                try
                {
                    using (IEvvezoHttpClient httpClient = Misc.Windows7.EvvezoHttpClientFactory.GetHttpClientForUrl(estore_url))
                    {
                        httpClient.AddAuthenticationHeaderValue("OAuth", authorizationHeaderParams);

                        string responseString = null;
                        try {
                            responseString = await httpClient.GetAsync();
                            // A null or empty body records nothing. After a forced update, the
                            // result then stays null.
                            if (!string.IsNullOrEmpty(responseString))
                                preregistrationUtils.SetOAthResult(responseString);
                        }
                        catch (HttpRequestException)
                        {
                            // On an HTTP failure, the failed response's WWW-Authenticate header
                            // text is passed to SetOAthResultOnError in place of a token.
                            var wwwAuthenticateHeader = httpClient.Response.Headers.WwwAuthenticate.ToString();
                            preregistrationUtils.SetOAthResultOnError(wwwAuthenticateHeader);
                    
                        }

                    }

                }
                catch (Exception httpEx)
                {
                    // Other request errors are logged and swallowed, so callers learn the outcome
                    // only from the state stored on preregistrationUtils.
                    LoggerFactory.Logger.LogError(httpEx);
                }
            }
            catch(Exception ex)
            {
                // Setup errors such as a missing dictionary key or a malformed URL end up here and
                // are logged without being rethrown.
                LoggerFactory.Logger.LogError(ex);
            }
         }
    }
}

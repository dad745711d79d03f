/*
 * Wraps an HttpClient bound to one target Uri, sending GET, PUT and POST requests to it and
 * returning bodies, header values or success flags. Callers construct it with a URL, optionally
 * call SetCredentials, and then call InitializeInnerClient, which builds a plain client or a
 * client-certificate HTTPS client depending on the Uri scheme. The header helpers and every
 * request method go through that inner client, so they fail with a null reference until it exists.
 * Each GET, PUT and POST stores its reply in _response, while GetContentLength and
 * ReadAsStreamAsync share a separate header-first reply in _responseMessage.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http.Headers;
using System.Security.Cryptography.X509Certificates;
using System.Windows;
using AppResources;
using Misc.Windows7;
using Newtonsoft.Json.Linq;

namespace Misc
{
    using System.Net.Http;
    using System.Net.Security;
    using System.Text;
    using System.Threading.Tasks;

    public class EvvezoHttpClient : IEvvezoHttpClient, IDisposable
    {
        private Uri _uri;
        private HttpResponseMessage _response;
        public HttpResponseMessage Response => this._response;
        private HttpClient _innerClient;
        private HttpClientHandler _clientHandler;
        private NetworkCredential _credentials;

        /// <summary>
        /// Only the target Uri is set here; no HttpClient exists until InitializeInnerClient runs.
        /// </summary>
        public EvvezoHttpClient(string url)
        {
            var builder = new UriBuilder(url);
            this._uri = builder.Uri;
        }

        /// <summary>
        /// Used as the HTTPS handler's server certificate callback, so returning false aborts the
        /// request.
        /// </summary>
        public bool MscomCertificateValidation(object sender, X509Certificate cert, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            if (sslPolicyErrors == SslPolicyErrors.None)
            {
                return true;
            }

            // Name mismatches and missing certificates are rejected outright; only chain problems
            // get the second check below.
            if ((sslPolicyErrors & (SslPolicyErrors.RemoteCertificateNameMismatch | SslPolicyErrors.RemoteCertificateNotAvailable)) != SslPolicyErrors.None)
            {
                LoggerFactory.Logger.LogError("Failed to validate server certificate");
                LoggerFactory.Logger.LogError(sslPolicyErrors.ToString());
                return false;
            }

            // The chain passed in is replaced by a fresh one whose ExtraStore holds the three
            // bundled server certificates, so intermediates the server did not send can be found
            // when the chain is rebuilt. The result of that rebuild decides acceptance.
            chain = new X509Chain();
            chain.ChainPolicy.ExtraStore.Add(new X509Certificate2(EvvezoServerCerts.Cert1));
            chain.ChainPolicy.ExtraStore.Add(new X509Certificate2(EvvezoServerCerts.Cert2));
            chain.ChainPolicy.ExtraStore.Add(new X509Certificate2(EvvezoServerCerts.Cert3));
            var isValid = chain.Build(new X509Certificate2(cert));
            if (!isValid)
            {
                LoggerFactory.Logger.LogError("Failed to validate server certificate");
                LoggerFactory.Logger.LogError(chain.ChainStatus.ToString());
            }

            return isValid;
        }

        /// <summary>
        /// The scheme is read once here, so changing Uri afterwards to another scheme does not
        /// rebuild the client. A scheme other than http or https leaves _innerClient null.
        /// Credentials are only applied if SetCredentials was called before this.
        /// </summary>
        internal void InitializeInnerClient()
        {
            if (this._uri.Scheme == Uri.UriSchemeHttp)
            {
                this._innerClient = new HttpClient();
                if (this._credentials != null)
                {
                    // The header value is "user:password" in UTF-8, Base64-encoded, under the
                    // scheme from RemoteAuthenticationType. For example, user "a" and password "b"
                    // give "a:b", which becomes "YTpi".
                    this._innerClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(
                        AppResourceManager.Instance.RemoteAuthenticationType,
                        Convert.ToBase64String(
                            Encoding.UTF8.GetBytes(string.Format("{0}:{1}", this._credentials.UserName, this._credentials.Password))));
                }
            }
            else if (this._uri.Scheme == Uri.UriSchemeHttps)
            {
                try
                {
                    this._clientHandler = new HttpClientHandler();

                    this._clientHandler.ServerCertificateCustomValidationCallback = (request, cert, chain, errors) => this.MscomCertificateValidation(request, cert, chain, errors);
                    // The client certificate is loaded from resource bytes and a password. A bad
                    // password or bad data throws, and the catch below logs it before rethrowing.
                    var certificate = new X509Certificate2(ClientCertificate.Value, ClientCertificate.Password);
                    this._clientHandler.ClientCertificates.Add(certificate);
                    // The handler is kept in _clientHandler so Dispose can release it separately
                    // from the client.
                    this._innerClient = new HttpClient(this._clientHandler);
                    if (this._credentials != null)
                    {
                        this._innerClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(
                            AppResourceManager.Instance.RemoteAuthenticationType,
                            Convert.ToBase64String(Encoding.UTF8.GetBytes(string.Format("{0}:{1}", this._credentials.UserName, this._credentials.Password))));
                    }
                }
                catch (Exception e)
                {
                    LoggerFactory.Logger.LogDebug(e.Message);
                    LoggerFactory.Logger.LogDebug(e.StackTrace);
                    throw;
                }
            }
        }

        public Uri Uri
        {
            get
            {
                return this._uri;
            }

            set
            {
                this._uri = value;
            }
        }

        /// <summary>
        /// Only stores the credentials and always returns true. They take effect when
        /// InitializeInnerClient runs next.
        /// </summary>
        public bool SetCredentials(string user, string password)
        {
            this._credentials = new NetworkCredential(user, password);
            return true;
        }

        /// <summary>
        /// Default headers go on every later request from this instance, not just the next one.
        /// </summary>
        public bool AddHeader(string name, string value)
        {
            this._innerClient.DefaultRequestHeaders.Add(name, value);
            return true;
        }

        public void AddAcceptHeader(string headerValue)
        {
            this._innerClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue(headerValue));
        }

        public void AddAcceptCharsetHeader(string headerValue)
        {
            this._innerClient.DefaultRequestHeaders.AcceptCharset.Add(new StringWithQualityHeaderValue(headerValue));
        }

        /// <summary>
        /// Called only from catch blocks. It forwards the last stored reply when its status is 400
        /// or higher, so failures thrown before any reply was stored are not recorded.
        /// </summary>
        private void ProcessSuspectResponse()
        {
            if (this._response != null && (int)this._response.StatusCode >= 400)
            {
                EvvezoHttpClientResultsManager.Instance.AddResult(this._response);
            }
        }

        public async Task<string> GetAsync()
        {
            try
            {
                LoggerFactory.Logger.LogDebug(this._uri.ToString());
                // The reply is kept in _response so the Response property and
                // ProcessSuspectResponse can read it.
                this._response = await this._innerClient.GetAsync(this._uri);
                // A non-2xx status throws here and reaches the catch, so the branch below only
                // sees successful replies.
                this._response.EnsureSuccessStatusCode();

                if (this._response != null && this._response.IsSuccessStatusCode)
                {
                    var getResult = await this._response.Content.ReadAsStringAsync();
                    var response = getResult;
                    if (!String.IsNullOrEmpty(response))
                    {
                        return response;
                    }
                }
            }
            catch (Exception e)
            {
                this.ProcessSuspectResponse();
                LoggerFactory.Logger.LogError(e);
                throw;
            }

            // Reached when the body is empty, so callers get an empty string rather than null.
            return string.Empty;
        }

        public async Task<string> PutAsync(HttpContent content)
        {
            try
            {
                LoggerFactory.Logger.LogDebug(this._uri.ToString());
                this._response = await this._innerClient.PutAsync(this._uri, content);
                this._response.EnsureSuccessStatusCode();

                string responseString = await this._response.Content.ReadAsStringAsync();
                 return responseString;
            }
            catch (Exception e)
            {
                this.ProcessSuspectResponse();
                LoggerFactory.Logger.LogError(e);
                throw;
            }
        }

        /// <summary>
        /// Returns the values of the single response header named by tryGetName instead of the
        /// body.
        /// </summary>
        public async Task<IEnumerable<string>> PutAsync(HttpContent content, string tryGetName)
        {
            IEnumerable<string> lastCheckedOut = new List<string>();
            try
            {
                LoggerFactory.Logger.LogDebug(this._uri.ToString());
                this._response = await this._innerClient.PutAsync(this._uri, content);
                this._response.EnsureSuccessStatusCode();
                // When the header is absent, TryGetValues sets its out value to null, which
                // replaces the empty list created above.
                this._response.Headers.TryGetValues(tryGetName, out lastCheckedOut);
            }
            catch (Exception e)
            {
                this.ProcessSuspectResponse();
                LoggerFactory.Logger.LogError(e.Message + " : " + e.StackTrace);
                throw;
            }

            return lastCheckedOut;
        }

        public async Task<string> PostAsync(HttpContent content)
        {
            try
            {
                LoggerFactory.Logger.LogDebug(this._uri.ToString());
                this._response = await this._innerClient.PostAsync(this._uri, content);
                this._response.EnsureSuccessStatusCode();

                if (this._response != null && this._response.IsSuccessStatusCode)
                {
                    var response = await this._response.Content.ReadAsStringAsync();
                    if (!String.IsNullOrEmpty(response))
                    {
                        return response;
                    }
                }
            }
            catch (Exception e)
            {
                this.ProcessSuspectResponse();
                LoggerFactory.Logger.LogError(e);
                throw;
            }

            return string.Empty;
        }

        /// <summary>
        /// Each name in tryGetValues maps to that header's first value, or "-1" when the header is
        /// missing. The body is stored under the key "Response". For example, with the names
        /// ["X-Id"] and a reply carrying X-Id values 7 and 8, the result is {X-Id: "7", Response:
        /// body}.
        /// </summary>
        public async Task<Dictionary<string, string>> PostAsyncAndGetHeaderValues(
            HttpContent content,
            params string[] tryGetValues)
        {
            var respDictionaryContent = new Dictionary<string, string>();
            try
            {
                LoggerFactory.Logger.LogDebug(this._uri.ToString());
                this._response = await this._innerClient.PostAsync(this._uri, content);
                this._response.EnsureSuccessStatusCode();

                if (this._response != null && this._response.IsSuccessStatusCode)
                {
                    this._response.EnsureSuccessStatusCode();

                    Dictionary<string, string> response = new Dictionary<string, string>();
                    foreach (string val in tryGetValues)
                    {
                        IEnumerable<string> tryGetValue = null; 
                        this._response.Headers.TryGetValues(val, out tryGetValue);
                        var result = tryGetValue != null ? tryGetValue.FirstOrDefault() : "-1";
                        // The indexer is used so that a repeated name in tryGetValues overwrites
                        // its entry instead of throwing.
                        response[val] = result;
                    }

                    var getResult = await this._response.Content.ReadAsStringAsync();
                    var r = getResult;
                    // Header values are copied to the result only when the body is non-empty, so
                    // an empty body yields an empty dictionary.
                    if (!String.IsNullOrEmpty(r))
                    {
                        foreach (string storedKey in response.Keys)
                        {
                            respDictionaryContent.Add(storedKey, response[storedKey]);
                        }

                        respDictionaryContent.Add("Response", r);
                    }
                }
            }
            catch (Exception e)
            {
                this.ProcessSuspectResponse();
                LoggerFactory.Logger.LogError(e);
                throw;
            }

            return respDictionaryContent;
        }

        /// <summary>
        /// Returns true on any success when pullTheContent is false. When it is true, the body is
        /// read and an empty body gives false.
        /// </summary>
        public async Task<bool> PostAsync(HttpContent content, bool pullTheContent)
        {
            try
            {
                LoggerFactory.Logger.LogDebug(this._uri.ToString());
                this._response = await this._innerClient.PostAsync(this._uri, content);
                this._response.EnsureSuccessStatusCode();

                if (this._response != null && this._response.IsSuccessStatusCode)
                {
                    if (pullTheContent)
                    {
                        var response = await this._response.Content.ReadAsStringAsync();
                        if (!String.IsNullOrEmpty(response))
                        {
                            return true;
                        }
                    }
                    else
                    {
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                this.ProcessSuspectResponse();
                LoggerFactory.Logger.LogError(e);
                throw;
            }

            return false;
        }

        public async Task<int> GetContentLength()
        {
            LoggerFactory.Logger.LogDebug(this._uri.ToString());
            // ResponseHeadersRead completes once headers arrive, leaving the body unread so
            // ReadAsStreamAsync can stream it. This reply is kept apart from _response.
            this._responseMessage = await this._innerClient.GetAsync(this._uri, HttpCompletionOption.ResponseHeadersRead);
            this._responseMessage.EnsureSuccessStatusCode();
            // The header is a nullable long. -1 is returned when the server sends no
            // Content-Length, and a length above int.MaxValue does not fit in the
            // result.
            var length = (int)(this._responseMessage.Content.Headers.ContentLength ?? -1);
            return length;
        }

        /// <summary>
        /// Reads and writes go straight to the inner client, so it must already be initialized.
        /// </summary>
        public long MaxResponseContentBufferSize
        {
            get { return this._innerClient.MaxResponseContentBufferSize; }
            set { this._innerClient.MaxResponseContentBufferSize = value; }
        }

        #region IDisposable Pattern
        private bool disposed = false;

        /// <summary>
        /// The disposed flag makes repeat calls do nothing. Stored response messages are not
        /// disposed here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    if (this._innerClient != null)
                    {
                        this._innerClient.Dispose();
                    }

                    if (this._clientHandler != null)
                    {
                        this._clientHandler.Dispose();
                    }
                }

                this.disposed = true;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
        }
        #endregion

        /// <summary>
        /// Only issues a request when no streamed reply exists yet. Later calls read the content of
        /// the same stored reply again.
        /// </summary>
        public async Task<Stream> ReadAsStreamAsync()
        {
            if (this._responseMessage == null)
            {
                await this.GetContentLength();
            }

            return await this._responseMessage.Content.ReadAsStreamAsync();
        }

        private HttpResponseMessage _responseMessage;

        public HttpResponseMessage ResponseMessage
        { 
            get { return this._responseMessage; } 
        }

        /// <summary>
        /// Overwrites any Authorization header set from credentials during initialization.
        /// </summary>
        public bool AddAuthenticationHeaderValue(string name, string value)
        {
            var headers = this._innerClient.DefaultRequestHeaders;
            headers.Authorization = new AuthenticationHeaderValue(name, value);
            return true;
        }

    }
}

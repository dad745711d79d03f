/*
 * Declares a disposable HTTP client that callers set up with credentials and headers, then use to
 * send a request with GetAsync, PutAsync or PostAsync. Results come back as text, a stream, a
 * content length or chosen header values. None of the send methods takes an address.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace Misc
{
    public interface IEvvezoHttpClient : IDisposable
    {
        long MaxResponseContentBufferSize { get; set; }

        HttpResponseMessage Response { get; }

        bool SetCredentials(string user, string password);

        bool AddHeader(string name, string value);

        bool AddAuthenticationHeaderValue(string name, string value);

        void AddAcceptHeader(string headerValue);

        void AddAcceptCharsetHeader(string headerValue);

        Task<string> GetAsync();

        Task<string> PutAsync(HttpContent content);
        Task<IEnumerable<string>> PutAsync(HttpContent content, string tryGetName);

        Task<string> PostAsync(HttpContent content);

        Task<bool> PostAsync(HttpContent content, bool pullTheContent);

        Task<int> GetContentLength();

        /// <summary>
        /// Reads from stream asynchronous.
        /// </summary>
        Task<Stream> ReadAsStreamAsync();

        /// <summary>
        /// Because of params, callers can pass any number of header names, or none at all.
        /// </summary>
        Task<Dictionary<string, string>> PostAsyncAndGetHeaderValues(HttpContent content, params string[] tryGetValues);
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Evvezo.ContentDelivery.Oath
{
    /// <summary>
    /// OAuth 1.0 request signing (RFC 5849): builds the signature base string from the method, the
    /// normalized URL and the sorted query and oauth_* parameters, signs it with
    /// "consumerSecret&amp;tokenSecret" and returns the values of the OAuth Authorization header.
    /// </summary>
    public class OAuthBase
    {
        public enum SignatureTypes
        {
            HMACSHA1
        }

        private const string OAuthVersion = "1.0";
        private const string HMACSHA1SignatureType = "HMAC-SHA1";
        private const string UnreservedChars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789-_.~";

        private readonly Random _random = new Random();

        /// <summary>
        /// Seconds since 1970-01-01 UTC.
        /// </summary>
        public string GenerateTimeStamp()
        {
            TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            return Convert.ToInt64(ts.TotalSeconds).ToString();
        }

        public string GenerateNonce()
        {
            return _random.Next(123400, 9999999).ToString();
        }

        /// <summary>
        /// Returns the signature. authorizationHeader receives the comma-separated oauth_* pairs
        /// (oauth_token only when a token is given) for an "OAuth" Authorization header.
        /// </summary>
        public string GenerateSignature(Uri url, string consumerKey, string consumerSecret, string token, string tokenSecret,
            string httpMethod, string timeStamp, string nonce, SignatureTypes signatureType,
            out string normalizedUrl, out string normalizedRequestParameters, out string authorizationHeader)
        {
            var oauthParameters = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("oauth_consumer_key", consumerKey),
                new KeyValuePair<string, string>("oauth_nonce", nonce),
                new KeyValuePair<string, string>("oauth_signature_method", HMACSHA1SignatureType),
                new KeyValuePair<string, string>("oauth_timestamp", timeStamp),
                new KeyValuePair<string, string>("oauth_version", OAuthVersion)
            };
            if (!string.IsNullOrEmpty(token))
            {
                oauthParameters.Add(new KeyValuePair<string, string>("oauth_token", token));
            }

            var parameters = GetQueryParameters(url.Query);
            parameters.AddRange(oauthParameters);

            normalizedUrl = string.Format("{0}://{1}", url.Scheme.ToLowerInvariant(), url.Host.ToLowerInvariant());
            if (!url.IsDefaultPort)
            {
                normalizedUrl += ":" + url.Port;
            }
            normalizedUrl += url.AbsolutePath;

            normalizedRequestParameters = string.Join("&", parameters
                .Select(p => new KeyValuePair<string, string>(UrlEncode(p.Key), UrlEncode(p.Value)))
                .OrderBy(p => p.Key, StringComparer.Ordinal)
                .ThenBy(p => p.Value, StringComparer.Ordinal)
                .Select(p => p.Key + "=" + p.Value));

            string signatureBase = string.Format("{0}&{1}&{2}", httpMethod.ToUpperInvariant(), UrlEncode(normalizedUrl),
                UrlEncode(normalizedRequestParameters));

            string signature;
            using (var hmacsha1 = new HMACSHA1(Encoding.ASCII.GetBytes(string.Format("{0}&{1}", UrlEncode(consumerSecret), UrlEncode(tokenSecret)))))
            {
                signature = Convert.ToBase64String(hmacsha1.ComputeHash(Encoding.ASCII.GetBytes(signatureBase)));
            }

            oauthParameters.Add(new KeyValuePair<string, string>("oauth_signature", signature));
            authorizationHeader = string.Join(", ", oauthParameters.Select(p => string.Format("{0}=\"{1}\"", p.Key, UrlEncode(p.Value))));

            return signature;
        }

        /// <summary>
        /// Query values are decoded as form values ('+' is a space) so that they are encoded once,
        /// the RFC 3986 way, in the signature base.
        /// </summary>
        private static List<KeyValuePair<string, string>> GetQueryParameters(string query)
        {
            var result = new List<KeyValuePair<string, string>>();
            foreach (var pair in query.TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var parts = pair.Split(new[] { '=' }, 2);
                result.Add(new KeyValuePair<string, string>(Decode(parts[0]), parts.Length > 1 ? Decode(parts[1]) : string.Empty));
            }
            return result;
        }

        private static string Decode(string value)
        {
            return Uri.UnescapeDataString(value.Replace("+", " "));
        }

        /// <summary>
        /// Percent-encodes every byte of the UTF-8 text except the RFC 3986 unreserved characters,
        /// with upper-case hex.
        /// </summary>
        private static string UrlEncode(string value)
        {
            var result = new StringBuilder();
            foreach (byte b in Encoding.UTF8.GetBytes(value ?? string.Empty))
            {
                if (b < 128 && UnreservedChars.IndexOf((char)b) != -1)
                {
                    result.Append((char)b);
                }
                else
                {
                    result.Append('%' + string.Format("{0:X2}", b));
                }
            }
            return result.ToString();
        }
    }
}

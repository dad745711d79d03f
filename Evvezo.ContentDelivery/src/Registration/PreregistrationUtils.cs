/*
 * Keeps registration, sign-in, app-init, e-mail, OAuth token and per-product cover, content and
 * entitlement values in DeviceUtils key/value storage, and parses OAuth server responses. Most
 * properties re-read the stored string on every get and write through on set. Only the prereg
 * string and its parsed dictionary are cached, until the string is reassigned. SetOAthResult
 * parses an ampersand-separated response into SessionOAthResult, updates the DeviceUtils
 * server-time and validity flags, then persists the token. SetOAthResultOnError clears validity
 * and, on a timestamp refusal, estimates server time from the accepted range.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Misc;
using Newtonsoft.Json;

namespace Evvezo.ContentDelivery.Registration
{
    public sealed class PreregistrationUtils
    {
        private const string PreregInfoKey = "preregInfo";
        private const string IsRegisteredkey = "IsRegisteredKey";
        private const string IsSignedInKey = "IsSignedInKey";
        private const string UserEmailKey = "UserEmailKey";
        /// <summary>
        /// Cover, Content and Entitlement are prefixes with the product id appended, giving one
        /// storage key per product; productId "abc" gives "coverKeyabc".
        /// </summary>
        private const string Cover = "coverKey";
        private const string Content = "contentKey";
        private const string Entitlement = "entitlementKey";
        private const string OathTokenKey = "OathTokenKey";
        private const string AppInitStatus = "appInitStatus";
        private Dictionary<string, object> oathKeys_;
        public string OathToken
        {
            get
            {
                // Always read from storage; _oathToken is only written by the setter, never read
                // here.
                var res = DeviceUtils.GetValue(OathTokenKey);
                return res;
            }
            set
            {
                _oathToken = value;
                DeviceUtils.SetValue(OathTokenKey, _oathToken);
            }
        }
        public OAthResult SessionOAthResult { get; internal set; }

        private string _oathToken;
        private string _preregStringData;
        private bool _isRegistered;
        private bool _isAppInitDone;
        private bool _isSignedIn;
        private string _userEmail;
        private Dictionary<string, object> _preregistrationData;

        public string PreregistrationStringData
        {
            get
            {
                // Storage is consulted only while the field is null, so a missing stored value is
                // looked up again on each read.
                _preregStringData = _preregStringData ?? DeviceUtils.GetValue(PreregInfoKey);
                return _preregStringData;
            }
            set
            {
                _preregStringData = value;
                // Dropping the parsed dictionary makes PreregistrationData parse the new string on
                // its next read.
                _preregistrationData = null;
                DeviceUtils.SetValue(PreregInfoKey, value);
            }
        }

        public bool IsRegistered
        {
            get
            {
                var oauthcheck = DeviceUtils.GetValue(IsRegisteredkey);
                // A missing or empty value reads as false; any other value must parse as "true" or
                // "false" (case-insensitive), or bool.Parse throws FormatException.
                _isRegistered = !String.IsNullOrEmpty(oauthcheck) && bool.Parse(oauthcheck);
                return _isRegistered;
            }
            set
            {
                _isRegistered = value;
                // Written as "true"/"false" so the getter's bool.Parse can read it back.
                DeviceUtils.SetValue(IsRegisteredkey, value ? "true" : "false");
            }
        }

        public bool IsAppInitDone
        {
            get
            {
                var appInitCheck = DeviceUtils.GetValue(AppInitStatus);
                // Same parsing rule as IsRegistered: empty means false, other text must be a
                // boolean.
                _isAppInitDone = !String.IsNullOrEmpty(appInitCheck) && bool.Parse(appInitCheck);
                return _isAppInitDone;
            }
            set
            {
                _isAppInitDone = value;
                DeviceUtils.SetValue(AppInitStatus, value ? "true" : "false");
            }
        }

        public bool IsSignedIn
        {
            get
            {
                var signedinCheck = DeviceUtils.GetValue(IsSignedInKey);
                _isSignedIn = !String.IsNullOrEmpty(signedinCheck) && bool.Parse(signedinCheck);
                return _isSignedIn;
            }
            set
            {
                // Once the stored flag is true, every later assignment, including false, is
                // ignored; TryParse leaves temp false for a missing or unparsable value, so those
                // cases allow the write.
                bool temp;
                bool.TryParse(DeviceUtils.GetValue(IsSignedInKey), out temp);
                if (temp == false)
                {
                    _isSignedIn = value;
                    DeviceUtils.SetValue(IsSignedInKey, value ? "true" : "false");
                }
            }
        }

        public string UserEmail
        {
            get
            {
                // Re-read from storage on every get; the field only mirrors the last read.
                _userEmail = DeviceUtils.GetValue(UserEmailKey);
                return _userEmail;
            }
            set
            {
                _userEmail = value;
                DeviceUtils.SetValue(UserEmailKey, value);
            }
        }

        public Dictionary<string, object> PreregistrationData
        {
            get
            {
                // Parsed once and cached until PreregistrationStringData is set again.
                _preregistrationData = _preregistrationData ?? GetPreregistrationData();
                return _preregistrationData;
            }
        }

        private Dictionary<string, object> GetPreregistrationData()
        {
            // Reading through the property loads the stored string if it is not cached yet.
            var inData = PreregistrationStringData;
            if (inData == null)
            {
                return null;
            }
            try
            {
                return JsonConvert.DeserializeObject<Dictionary<string, object>>(inData);
            }
            catch (Exception x)
            {
                // Malformed JSON is logged and yields null; since null is not cached, the next
                // PreregistrationData read parses again.
                LoggerFactory.Logger.LogError(x);
                return null;
            }
        }


        public void SetOAthResult(string strData)
        {
            // A new result on every call, so fields missing from strData keep their defaults
            // rather than earlier values.
            SessionOAthResult = new OAthResult();

            // "oauth_token=abc&oauth_token_secret=xyz&current_time=1000" gives three pairs; parts
            // such as "flag", "k=" or "k=v=w" do not split into exactly two items and are skipped.
            var oAuthParts = strData.Split(new[] { "&" }, StringSplitOptions.RemoveEmptyEntries);

            foreach (var elems in from p in oAuthParts
                                  select p.Split(new[] { "=" }, StringSplitOptions.RemoveEmptyEntries)
                                      into elems
                                      where elems.Length == 2
                                      select elems)
            {
                if (String.Equals(elems[0], "oauth_token", StringComparison.OrdinalIgnoreCase))
                {
                    SessionOAthResult.Token = elems[1];
                    continue;
                }

                if (String.Equals(elems[0], "oauth_token_secret", StringComparison.OrdinalIgnoreCase))
                {
                    SessionOAthResult.Secret = elems[1];
                    continue;
                }

                if (String.Equals(elems[0], "current_time", StringComparison.OrdinalIgnoreCase))
                {
                    // Convert.ToInt32 throws on non-numeric or out-of-range text, which ends the
                    // parse before OathToken is stored.
                    SessionOAthResult.Time = Convert.ToInt32(elems[1]);
                    // The server's time becomes the trusted time and marks the OAuth call as
                    // valid.
                    DeviceUtils.LastTrustedServerTimeSec = SessionOAthResult.Time;
                    DeviceUtils.OAuthCallValid = true;
                    continue;
                }
                if (String.Equals(elems[0], "timestamp_refused", StringComparison.OrdinalIgnoreCase))
                {
                    DeviceUtils.OAuthCallValid = false;
                    SessionOAthResult.TimeStampRefused = true;
                }
            }

            // Runs after every pair is handled; if no oauth_token pair appeared, the fresh
            // result's Token value is what gets stored.
            OathToken = SessionOAthResult.Token;
        }

        public void RemoveCoverUrl(string productId)
        {
            DeviceUtils.RemoveValue(Cover + productId);
        }
        public void RemoveContentUrl(string productId)
        {
            DeviceUtils.RemoveValue(Content + productId);
        }

        public void AddCoverUrl(string productId, string url)
        {
            // Add, Get and Remove must pass the same product id to reach the same key.
            DeviceUtils.SetValue(Cover + productId, url);
        }

        public void AddContentUrl(string productId, string url)
        {
            DeviceUtils.SetValue(Content + productId, url);
        }

        public string GetCoverUrl(string productId)
        {
            return DeviceUtils.GetValue(Cover + productId);
        }

        public string GetContentUrl(string productId)
        {
            return DeviceUtils.GetValue(Content + productId);
        }

        public string GetEntitlementId(string productId)
        {

            return DeviceUtils.GetValue(Entitlement + productId);
        }
        public void AddEntitlementId(string productId, string entitlementId)
        {
            DeviceUtils.SetValue(PreregistrationUtils.Entitlement + productId, entitlementId);
        }

        public string GetPreregRequestBodyData(IEnumerable<KeyValuePair<string, string>> data)
        {
            var sb = new System.Text.StringBuilder();
            var sw = new StringWriter(sb);
            // Builds one indented JSON object with string values in the sequence's order;
            // [("a","1")] gives {"a": "1"}.
            JsonWriter jw = new JsonTextWriter(sw) { Formatting = Formatting.Indented };
            jw.WriteStartObject();

            try
            {
                foreach (var keyValue in data)
                {
                    jw.WritePropertyName(keyValue.Key);
                    jw.WriteValue(keyValue.Value);
                }
            }
            catch (Exception)
            {
                // Any exception during writing, including a null data sequence, returns null
                // instead of partial JSON.
                return null;
            }

            jw.WriteEndObject();

            return sw.ToString();
        }


        internal void SetOAthResultOnError(string content)
        {
            // Any error invalidates the OAuth call, even when it is not a timestamp refusal.
            DeviceUtils.OAuthCallValid = false;
            if (!content.Contains("oauth_problem=\"timestamp_refused\""))
            {
                return;
            }
            // For 'oauth_problem="timestamp_refused", oauth_acceptable_timestamps="100-200"' the
            // second part splits into " oauth_acceptable_timestamps" and "\"100-200\"", hence the
            // Trim before comparing.
            var oAuthParts = content.Split((new[] { "," }), StringSplitOptions.RemoveEmptyEntries);

            foreach (var elems in from p in oAuthParts
                                  select p.Split(new[] { "=" }, StringSplitOptions.RemoveEmptyEntries)
                                      into elems
                                      where elems.Length == 2
                                      select elems)
            {
                if (String.Equals(elems[0].Trim(), "oauth_acceptable_timestamps", StringComparison.OrdinalIgnoreCase))
                {
                    // Strips spaces and quotes, so "\"100-200\"" becomes "100-200" and vals is
                    // ["100","200"]; a value without '-' makes vals[1] throw
                    // IndexOutOfRangeException.
                    var val = elems[1].Trim(new[] { ' ', '"' });
                    var vals = val.Split(new[] { '-' });
                    var first = Convert.ToUInt64(vals[0]);
                    var second = Convert.ToUInt64(vals[1]);
                    // Trusted time is the midpoint of the accepted range, with integer division:
                    // (100 + 200) / 2 = 150.
                    DeviceUtils.LastTrustedServerTimeSec = (int) ((first + second)/2);
                }
            }
        }
    }
}

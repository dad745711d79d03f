using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Evvezo.TextBooks.Update
{
    /// <summary>
    /// The app-version service's answer: the newest version number, the feature flags, and the
    /// upgrade package's URL, read from the object in the answer's last property.
    /// </summary>
    public class RemoteAppVersion
    {
        public int AppVersionNumber { get; private set; }

        public string UpgradeURL { get; private set; }

        public Dictionary<string, string> Features { get; private set; }

        public static RemoteAppVersion Parse(string appVersionJSON)
        {
            var jObject = JsonConvert.DeserializeObject<JContainer>(appVersionJSON);
            var appVersionRemote = jObject["appVersion"].ToString();
            var upgradeURL = string.Empty;
            if (jObject.Last != null)
            {
                upgradeURL = (string)jObject.Last.First.SelectToken("UpgradeURL");
            }

            int appVersionRemoteNumber = 0;
            int.TryParse(appVersionRemote, out appVersionRemoteNumber);

            var jproperties = from item in jObject["features"].OfType<JProperty>()
                select item;
            var featuresDict = jproperties.ToDictionary(
                item => item.Name,
                item => item.Value.ToString());

            return new RemoteAppVersion
            {
                AppVersionNumber = appVersionRemoteNumber,
                UpgradeURL = upgradeURL,
                Features = featuresDict
            };
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using Misc;

namespace Evvezo.Analytics
{
    public class AnalyticsItemWeb : AnalyticsItem
    {
        public Dictionary<string, string> Parameters { get; set; }

        public AnalyticsItemWeb(Dictionary<string, string> parameters)
            : base(AnalyticsDefs.ITEM_TYPE.ACTION,
                   AnalyticsDefs.APP_TYPE.WEB,
                   AnalyticsDefs.FEATURE_TYPE.APP)
        {
            Parameters = parameters;
        }

        public override string Serialize
        {
            get
            {
                // Defaults are Action, Web, Application and the escaped Subfeature. A parameter
                // that is present, even if empty, replaces its default.
                string jsonString = String.Format("\"ts\":\"{0}\", \"analyticsType\":\"{1}\", \"app\":\"{2}\", \"feature\":\"{3}\", \"subFeature\":\"{4}\"",
                                                DateTimeUtils.ConvertToUnixTimeSTamp(TimestampStart),
                                                GetParameter("analyticsType") ?? AnalyticsDefs.GetAnalyticsItemType(AnalyticsType),
                                                GetParameter("app") ?? AnalyticsDefs.GetAnalyticsAppType(AnalyticsDefs.APP_TYPE.WEB),
                                                GetParameter("feature") ?? AnalyticsDefs.GetAnalyticsFeatureType(AnalyticsDefs.FEATURE_TYPE.APP),
                                                GetParameter("subFeature") ?? JsonUtils.EscapeJson(Subfeature));
                var parameters = GetSerializedParameters();
                if (!String.IsNullOrEmpty(parameters))
                    jsonString += ", " + parameters;

                return jsonString;
            }
        }

        private string GetSerializedParameters()
        {
            string[] excludedKeys = new string[] { "analyticsType", "app", "feature", "subFeature" };
            // Header keys are dropped so they are not written twice. Matching is case-sensitive,
            // so App would be kept; for example, app=X and page=5 yield only "page":"5" here.
            var result = Parameters.Where(p => !excludedKeys.Contains(p.Key)).Select(p => String.Format("\"{0}\":\"{1}\"", JsonUtils.EscapeJson(p.Key), JsonUtils.EscapeJson(p.Value)));
            var compounded = String.Join(", ", result);
            return compounded;
        }

        private string GetParameter(string name)
        {
            // Returns null only when the key is absent, which lets the ?? in Serialize pick the
            // default.
            if (!Parameters.ContainsKey(name))
                return null;
            return JsonUtils.EscapeJson(Parameters[name]);
        }
    }
}

/*
 * Base for every analytics record. It stamps the creation time and holds the app and feature the
 * record belongs to, an optional subfeature and details text, and a set of extra string
 * properties. Serialize builds the shared JSON members as a comma-separated list without braces.
 * Subclasses append their own members after it, each starting with a comma, and the outer braces
 * are left to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Misc;

using AppResources;

namespace Evvezo.Analytics
{
    public abstract class AnalyticsItem
    {
        /// <summary>
        /// A subfeature that is never set is written as the literal text (null).
        /// </summary>
        private String _subfeature = "(null)";

        protected AnalyticsItem(AnalyticsDefs.ITEM_TYPE analyticsType, AnalyticsDefs.APP_TYPE appType, AnalyticsDefs.FEATURE_TYPE featureType)
        {
            this.AnalyticsType = analyticsType;

            _appType = appType;
            _featureType = featureType;

            // Local clock time at construction; session items later overwrite it with the end
            // time.
            TimestampStart = DateTime.Now;

            _propertiesDictionary = new Dictionary<string, string>();
        }

        protected DateTime TimestampStart { get; set; }

        protected AnalyticsDefs.ITEM_TYPE AnalyticsType { get; set; }

        public string Subfeature
        {
            get { return _subfeature; }
            set { _subfeature = value; }
        }

        public string Details { get; set; }

        public void AddProperty(string key, string value)
        {
            // Net effect equals a plain assignment: a new key is added, and a repeated key keeps
            // only the latest value, so each key appears once in the output.
            if (!_propertiesDictionary.ContainsKey(key) || _propertiesDictionary[key] != value)
            {
                _propertiesDictionary[key] = value;
            }
        }

        public virtual string Serialize
        {
            get
            {
                string jsonString = "";
                // The details member is written only when Details is neither null nor empty.
                if (!String.IsNullOrEmpty(Details))
                {
                    // Subfeature and Details are escaped so that quotes, backslashes and control
                    // characters keep the output valid.
                    jsonString = String.Format("\"ts\":\"{0}\", \"analyticsType\":\"{1}\", \"app\":\"{2}\", \"feature\":\"{3}\", \"subFeature\":\"{4}\", \"details\":\"{5}\"",
                                                 DateTimeUtils.ConvertToUnixTimeSTamp(TimestampStart),
                                                 AnalyticsDefs.GetAnalyticsItemType(AnalyticsType),
                                                 AnalyticsDefs.GetAnalyticsAppType(_appType),
                                                 AnalyticsDefs.GetAnalyticsFeatureType(_featureType),
                                                 JsonUtils.EscapeJson(Subfeature), JsonUtils.EscapeJson(Details));
                }
                else
                {
                    jsonString = String.Format("\"ts\":\"{0}\", \"analyticsType\":\"{1}\", \"app\":\"{2}\", \"feature\":\"{3}\", \"subFeature\":\"{4}\"",
                                                 DateTimeUtils.ConvertToUnixTimeSTamp(TimestampStart),
                                                 AnalyticsDefs.GetAnalyticsItemType(AnalyticsType),
                                                 AnalyticsDefs.GetAnalyticsAppType(_appType),
                                                 AnalyticsDefs.GetAnalyticsFeatureType(_featureType),
                                                 JsonUtils.EscapeJson(Subfeature));
                }
                jsonString += SerializeProperties;

                return jsonString;
            }
        }

        protected string SerializeProperties
        {
            get
            {
                // Each entry becomes a comma-led pair, in dictionary enumeration order. For
                // example, a:1 and b:2 give , "a":"1", "b":"2", and an empty dictionary gives an
                // empty string, so the result can be appended directly.
                return _propertiesDictionary.Aggregate("",
                                                       (current, entry) =>
                                                       current + String.Format(", \"{0}\":\"{1}\"", JsonUtils.EscapeJson(entry.Key), JsonUtils.EscapeJson(entry.Value)));
            }
        }

        private readonly AnalyticsDefs.APP_TYPE _appType;
        private readonly AnalyticsDefs.FEATURE_TYPE _featureType;

        private readonly Dictionary<string, string> _propertiesDictionary;
    }
}

/*
 * Error records, with analyticsType fixed to Error and a numeric error id appended after the
 * shared members.
 */
namespace Evvezo.Analytics
{
    public class AnalyticsItemError : AnalyticsItem
    {
        public AnalyticsItemError(int errorId, AnalyticsDefs.APP_TYPE appType, AnalyticsDefs.FEATURE_TYPE featureType)
            : base(AnalyticsDefs.ITEM_TYPE.ERROR, appType, featureType)
        {
            this.errorId = errorId;
        }

        private int errorId;

        public override string Serialize
        {
            get
            {
                string jsonString = base.Serialize;
                // The id is written as a quoted string: 42 becomes "errorId" : "42".
                jsonString += string.Format(", \"errorId\" : \"{0}\"", errorId);
                
                return jsonString;
            }
        }
    }
}

/*
 * Action records: the shared members from AnalyticsItem plus an action label, with analyticsType
 * fixed to Action.
 */
namespace Evvezo.Analytics
{
    public class AnalyticsItemAction : AnalyticsItem
    {
        public AnalyticsItemAction(AnalyticsDefs.ACTION_TYPE actionType, AnalyticsDefs.APP_TYPE appType, AnalyticsDefs.FEATURE_TYPE featureType)
            : base(AnalyticsDefs.ITEM_TYPE.ACTION, appType, featureType)
        {
            this.actionType = actionType;
        }

        public AnalyticsDefs.ACTION_TYPE actionType { get; set; }

        public override string Serialize
        {
            get
            {
                string jsonString = base.Serialize;
                // Values at or above COUNT get no action member. For example, TAP (28) is written
                // as Tap, while COUNT (29) is left out.
                if (actionType < AnalyticsDefs.ACTION_TYPE.COUNT)
                {
                    jsonString += string.Format(", \"action\":\"{0}\"", AnalyticsDefs.GetAnalyticsActionType(actionType));
                }
                return jsonString;
            }
        }
    }
}

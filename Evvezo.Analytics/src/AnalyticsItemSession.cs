/*
 * Session records, written once as an opening record and once as a closing record carrying the
 * elapsed time. The session id is a timestamp taken at construction and appears in both records.
 * Reading SerializeSessionEnd has side effects: it computes Duration and moves TimestampStart to
 * the current time.
 */
using Misc;
using System;
using System.Linq;

namespace Evvezo.Analytics
{
    public class AnalyticsItemSession : AnalyticsItem
    {
        /// <summary>
        /// Leaves SessionType at its default, APP.
        /// </summary>
        public AnalyticsItemSession(AnalyticsDefs.APP_TYPE appType, AnalyticsDefs.FEATURE_TYPE featureType)
            : base(AnalyticsDefs.ITEM_TYPE.SESSION, appType, featureType)
        {
            // Taken by a separate clock read from the base TimestampStart, so the two values can
            // differ slightly.
            this.sessionId = DateTimeUtils.ConvertToUnixTimeSTamp(DateTime.Now);
        }

        public AnalyticsItemSession(AnalyticsDefs.SESSION_TYPE sessionType, AnalyticsDefs.APP_TYPE appType, AnalyticsDefs.FEATURE_TYPE featureType)
            : base(AnalyticsDefs.ITEM_TYPE.SESSION, appType, featureType)
        {
            this.SessionType = sessionType;
            this.sessionId = DateTimeUtils.ConvertToUnixTimeSTamp(DateTime.Now);
        }

        public long Duration { get; set; }

        public long IdleDuration { get; set;}

        public AnalyticsDefs.SESSION_TYPE SessionType { get; set; }

        public long sessionId { get; set; }

        private static int K_MAX_IDLE_TIME_MILLI_SECONDS = 1000 * 120;

        public override string Serialize
        {
            get
            {
                
                string jsonString = base.Serialize;
                jsonString += string.Format(", \"sessionId\" : \"{0}\", \"sessionType\" : \"{1}\", \"action\": \"Open\"", sessionId, AnalyticsDefs.GetAnalyticsSessionType(this.SessionType));

                
                return jsonString;
            }
        }

        public string SerializeSessionEnd
        {
            get
            {
                DateTime ts = DateTime.Now;

                long tsUnixEnd = DateTimeUtils.ConvertToUnixTimeSTamp(ts);
                long tsUnixStart = DateTimeUtils.ConvertToUnixTimeSTamp(this.TimestampStart);

                // Example: a start stamp of 1000, an end stamp of 1300 and an IdleDuration of 50
                // give 250 for a normal session, and 300 + 120 - 50 = 370 for an IDLE one.
                Duration = (tsUnixEnd - tsUnixStart);
                
                        // add 120 if the session is idle
                        // also subtract IdleDuration Time from session time
                if( this.SessionType == AnalyticsDefs.SESSION_TYPE.IDLE)
                {
                    Duration += AnalyticsDefs.kMaxIdleTimeSeconds;
                    Duration -= this.IdleDuration;
                }
                else
                {
                    Duration -= this.IdleDuration;
                }
                
                // Set the timestamp to end session time
                this.TimestampStart = ts;

                // TimestampStart now holds the end time, so the ts member of the close record is
                // the end time, and a second read measures only from the first read.
                string jsonString = base.Serialize;
                jsonString += string.Format(", \"sessionId\" : \"{0}\", \"sessionType\" : \"{1}\", \"action\" : \"Close\", \"sessionTime\" : \"{2}\"",
                                            sessionId , AnalyticsDefs.GetAnalyticsSessionType(this.SessionType),  Duration);

                return jsonString;
            }
        }

        public string SerializeSessionInfo 
        {
            get
            {
                // Uses the session type label as the key and the id as the value, then adds the
                // properties, without the shared members. For example, a BOOK session gives ,
                // "bookSession" : "<id>".
                string jsonString = string.Format(", \"{0}\" : \"{1}\"", AnalyticsDefs.GetAnalyticsSessionType(this.SessionType), sessionId);
                jsonString += SerializeProperties;
                return jsonString;
            }
        }
    }
}

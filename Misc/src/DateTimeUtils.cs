using System;

namespace Misc
{
    public static class DateTimeUtils
    {
        private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Seconds since 1970-01-01 UTC. A local or unspecified time is converted to UTC first, so
        /// DateTime.Now and DateTime.UtcNow give the same stamp.
        /// </summary>
        public static long ConvertToUnixTimeSTamp(DateTime dateTime)
        {
            var utc = dateTime.Kind == DateTimeKind.Utc ? dateTime : dateTime.ToUniversalTime();
            return (long)(utc - UnixEpoch).TotalSeconds;
        }
    }
}

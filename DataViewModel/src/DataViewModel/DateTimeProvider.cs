using DataViewModel.Helper;
using System;

namespace DataViewModel
{
    /// <summary>
    /// DataTimeProvider to get the instance of current DateTime.
    /// </summary>
    public class DateTimeProvider : IDateTimeProvider
    {
        /// <summary>
        /// Gets an instance of current DateTime.
        /// </summary>
        public DateTime UtcNow
        {
            // Implements IDateTimeProvider so callers obtain the time through the interface
            // instead of reading the clock directly.
            get
            {
                return DateTime.UtcNow;
            }
        }
    }
}

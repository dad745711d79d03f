namespace Evvezo.ContentDelivery.ToDo.Handlers
{
    /// <summary>
    /// Outcome of one device action handler; decides whether handling stops, moves on or is
    /// retried.
    /// </summary>
    internal enum DeviceActionHandlingResult
    {
        /// <summary>
        /// Handling is complete.
        /// </summary>
        Succeeded,

        /// <summary>
        /// Suer handler has no chance to handle this das a Todo action Handler (Due to internal data, etc.). Proceed to down-stream
        /// handlers, if any.
        /// </summary>
        Failed,

        /// <summary>
        /// Current moment of processing lifecycle is too early to process requrst. Come back later and retry
        /// </summary>
        Postponed,
    }
}

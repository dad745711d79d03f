namespace Evvezo.ContentDelivery.ToDo.Handlers
{
    /// <summary>
    /// Processes actions on printing.
    /// </summary>
    internal class PrintActionProcessor
    {
        /// <summary>
        /// Always returns false, so Print events are always reported as Failed.
        /// </summary>
        public bool Process(DeviceAction action)
        {
            return false;
        }
    }
}

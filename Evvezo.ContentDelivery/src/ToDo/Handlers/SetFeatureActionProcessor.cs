namespace Evvezo.ContentDelivery.ToDo.Handlers
{
    internal class SetFeatureActionProcessor
    {
        /// <summary>
        /// Always returns false, so SetFeature events are always reported as Failed.
        /// </summary>
        public bool Process(DeviceAction action)
        {
            return false;
        }
    }
}

/*
 * Returns false for any action passed in; the action is never read.
 */
namespace Evvezo.ContentDelivery.ToDo.Handlers
{
    internal class LicenseExpiryActionProcessor
    {
        public bool Process(DeviceAction action)
        {
            return false;
        }
    }
}

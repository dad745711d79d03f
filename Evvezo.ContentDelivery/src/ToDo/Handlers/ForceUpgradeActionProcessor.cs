/*
 * Returns false for every action it is given, without reading it.
 */
namespace Evvezo.ContentDelivery.ToDo.Handlers
{
    internal class ForceUpgradeActionProcessor
    {
        public bool Process(DeviceAction action)
        {
            return false;
        }
    }
}

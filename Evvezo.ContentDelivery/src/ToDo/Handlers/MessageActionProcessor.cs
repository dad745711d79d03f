/*
 * Returns false for every action, ignoring its contents entirely.
 */
namespace Evvezo.ContentDelivery.ToDo.Handlers
{
    internal class MessageActionProcessor
    {
        public bool Process(DeviceAction action)
        {
            return false;
        }
    }
}

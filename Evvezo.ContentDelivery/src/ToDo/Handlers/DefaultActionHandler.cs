/*
 * Reports every action it is given as failed, without reading the action or registering an
 * accepted service.
 */
using System.Threading.Tasks;

namespace Evvezo.ContentDelivery.ToDo.Handlers
{
    internal class DefaultActionHandler : ActionHandler
    {
        protected async override Task<DeviceActionHandlingResult> HandleInternal(DeviceAction action)
        {
            return DeviceActionHandlingResult.Failed;
        }
    }
}

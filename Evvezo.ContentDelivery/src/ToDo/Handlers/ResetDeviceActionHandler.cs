/*
 * Handles reset-device actions by setting a reset flag and notifying the to-do manager, and turns
 * any exception from either step into a failed result.
 */
using Misc;
using System;
using System.Threading.Tasks;

namespace Evvezo.ContentDelivery.ToDo.Handlers
{
    class ResetDeviceActionHandler : ActionHandler
    {
        public ResetDeviceActionHandler()
        {
            // Adds RESET_DEVICE to the service types this handler accepts.
            AcceptedServices.Add(DeviceAction.ServiceTypeEnum.RESET_DEVICE);
        }

        protected async override Task<DeviceActionHandlingResult> HandleInternal(DeviceAction action)
        {
            try
            {
                DeviceUtils.ResetDeviceRequired = true;
                ToDoManager.OnResetDeviceRequested();
            }
            catch (Exception x)
            {
                // The exception is logged and reported as Failed instead of being rethrown.
                LoggerFactory.Logger.LogError("Reset device action error: " + x);
                return DeviceActionHandlingResult.Failed;
            }

            return DeviceActionHandlingResult.Succeeded;
        }
    }
}

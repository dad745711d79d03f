using System;
using System.Threading.Tasks;

namespace Evvezo.ContentDelivery.ToDo.Handlers
{
    /// <summary>
    /// Passes the raw payload JSON on for automatic sign-in, with no parsing here.
    /// </summary>
    class AutoSignInActionHandler : ActionHandler
    {
        public AutoSignInActionHandler()
        {
            AcceptedServices.Add(DeviceAction.ServiceTypeEnum.AUTO_SIGNIN);
        }

        protected override async Task<DeviceActionHandlingResult> HandleInternal(DeviceAction action)
        {
            try
            {
                // Any exception thrown while the request is passed on becomes Failed, so the
                // action id stays unrecorded and can run again.
                ToDoManager.OnAutoSignInRequested(action.PayloadJson);
                return DeviceActionHandlingResult.Succeeded;
            }
            catch (Exception error)
            {
                Misc.LoggerFactory.Logger.LogError("AutoSignIn device action error: " + error);
                return DeviceActionHandlingResult.Failed;
            }
        }
    }
}

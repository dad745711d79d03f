/*
 * Base for device-action handlers: Handle fails actions whose service type the subclass did not
 * add to AcceptedServices, returns Succeeded at once for an Id that already succeeded, and
 * otherwise runs HandleInternal, recording the Id only on success so a failed action is run again
 * next time.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Evvezo.ContentDelivery.ToDo.Handlers
{
    abstract class ActionHandler
    {
        /// <summary>
        /// Held per instance, so it lasts only as long as the handler object does, such as the one
        /// the factory caches.
        /// </summary>
        private readonly HashSet<long> _processedActions = new HashSet<long>();
        protected readonly HashSet<DeviceAction.ServiceTypeEnum> AcceptedServices = new HashSet<DeviceAction.ServiceTypeEnum>();

        public async Task<DeviceActionHandlingResult> Handle(DeviceAction action)
        {
            if (!AcceptedServices.Contains(action.ServiceType))
            {
                Misc.LoggerFactory.Logger.LogError($"Service type {action.ServiceType} can't be processed by the existing handler.");
                return DeviceActionHandlingResult.Failed;
            }

            if (_processedActions.Contains(action.Id))
                return DeviceActionHandlingResult.Succeeded;

            var actionResult = await HandleInternal(action);
            if (actionResult == DeviceActionHandlingResult.Succeeded)
            {
                _processedActions.Add(action.Id);
            }
            return actionResult;
        }

        /// <summary>
        /// A subclass that does not override this fails every accepted action.
        /// </summary>
        protected virtual async Task<DeviceActionHandlingResult> HandleInternal(DeviceAction action)
        {
            return DeviceActionHandlingResult.Failed;
        }
    }
}

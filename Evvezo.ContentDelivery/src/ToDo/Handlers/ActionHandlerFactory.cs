/*
 * Maps each device-action service type to a handler, creating it on first request and caching it
 * under that type so later requests reuse the same instance, which keeps that handler's record of
 * succeeded action Ids between calls. Any type without its own case gets a DefaultActionHandler,
 * cached under the requested type, so each such type gets its own default instance.
 */
using System.Collections.Generic;

namespace Evvezo.ContentDelivery.ToDo.Handlers
{
    class ActionHandlerFactory
    {
        private readonly Dictionary<DeviceAction.ServiceTypeEnum, ActionHandler> _actionHandlers;

        public ActionHandlerFactory()
        {
            _actionHandlers = new Dictionary<DeviceAction.ServiceTypeEnum, ActionHandler>();
        }

        public ActionHandler GetHandlerFor(DeviceAction.ServiceTypeEnum service)
        {
            // A hit returns the cached instance. A miss creates one and adds it, so each service
            // type is created at most once per factory.
            if (_actionHandlers.ContainsKey(service))
                return _actionHandlers[service];

            var createdHandler = CreateHandlerFor(service);
            _actionHandlers.Add(service, createdHandler);

            return createdHandler;
        }

        private ActionHandler CreateHandlerFor(DeviceAction.ServiceTypeEnum serviceType)
        {
            // Each case builds a new handler. Handle only accepts the types a handler registered
            // in its constructor, so a handler must be looked up by a type it registers.
            switch (serviceType)
            {
                case DeviceAction.ServiceTypeEnum.APT_MANAGER:
                    return new AptManagerActionHandler();
                case DeviceAction.ServiceTypeEnum.UPDATE_CONTENT:
                    return new UpdateContentActionHandler();
                case DeviceAction.ServiceTypeEnum.DRM_UTIL:
                    return new DrmUtilActionHandler();
                case DeviceAction.ServiceTypeEnum.PERSONALIZATION_MANAGER:
                    return new PersoManagerActionHandler();
                case DeviceAction.ServiceTypeEnum.BOOK_INDEX:
                    return new BookIndexActionHandler();
                case DeviceAction.ServiceTypeEnum.ENHANCED_CONTENT:
                    return new EnhancedContentActionHandler();
                case DeviceAction.ServiceTypeEnum.BOOK_CLEANUP:
                    return new CleanupActionHandler();
                case DeviceAction.ServiceTypeEnum.NOTIFY_EVENT:
                    return new NotifyEventActionHandler();
                case DeviceAction.ServiceTypeEnum.RESET_DEVICE:
                    return new ResetDeviceActionHandler();
                case DeviceAction.ServiceTypeEnum.AUTO_SIGNIN:
                    return new AutoSignInActionHandler();
                case DeviceAction.ServiceTypeEnum.FEATURE_SET:
                    return new FeatureSetActionHandler();
                // Reached by every enum value not listed above, including values added to the enum
                // later.
                default:
                    return new DefaultActionHandler();
            }
        }
    }
}

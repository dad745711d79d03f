using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Evvezo.ContentDelivery.ToDo.Handlers;
using Misc;
using static Misc.Enumerations;

namespace Evvezo.ContentDelivery.ToDo
{
    internal class ActionDeviceProcessor
    {
        private readonly ToDoManager _toDoManager;
        /// <summary>
        /// Each processor creates its own factory, and every action it handles is routed through
        /// it.
        /// </summary>
        private readonly ActionHandlerFactory _actionHandlerFactory = new ActionHandlerFactory();

        public ActionDeviceProcessor(ToDoManager toDoManager)
        {
            _toDoManager = toDoManager;
        }

        [DebuggerStepThrough]
        public async Task Handle(DeviceAction action)
        {
            try
            {
                LoggerFactory.Logger.LogDebug(string.Format("Received action: {0}", action));

                // The handler is chosen from ServiceType alone; no other field of the action
                // affects which handler runs.
                ActionHandler handler = _actionHandlerFactory.GetHandlerFor(action.ServiceType);
                DeviceActionHandlingResult handlingResult = await handler.Handle(action);

                switch (handlingResult)
                {
                    case DeviceActionHandlingResult.Succeeded:
                        // The bool that reports whether the upload worked is discarded here, so
                        // Handle finishes the same way either way.
                        await SendAck(action);
                        break;

                    case DeviceActionHandlingResult.Failed:
                        await SendFail(action);
                        break;

                    case DeviceActionHandlingResult.Postponed:
                        // Postponed leaves Status untouched and makes no call to the cloud.
                        break;

                    default:
                        // This throw is caught by the handler below, so an unexpected result value
                        // ends up only in the error log.
                        throw new ArgumentOutOfRangeException();
                }
            }
            catch (Exception e)
            {
                LoggerFactory.Logger.LogError(e);
            }
        }

        [DebuggerStepThrough]
        private async Task<bool> SendAck(DeviceAction action)
        {
            // Status is set on the caller's object before the upload, so it keeps the new value
            // even if PutActionToCloud reports failure.
            action.Status = StatusEnum.ACKNOWLEDGED;
            return await _toDoManager.PutActionToCloud(action);
        }

        [DebuggerStepThrough]
        private async Task<bool> SendFail(DeviceAction action)
        {
            action.Status = StatusEnum.FAILED_AND_ACKNOWLEDGED;
            return await _toDoManager.PutActionToCloud(action);
        }
    }
}

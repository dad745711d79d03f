/*
 * Registers for DRM_UTIL actions and hands each one to a node-and-link processor, mapping its
 * boolean onto Succeeded or Failed.
 */
using System.Threading.Tasks;

namespace Evvezo.ContentDelivery.ToDo.Handlers
{
    internal class DrmUtilActionHandler : ActionHandler
    {
        /// <summary>
        /// One processor instance lives as long as this handler and is reused for every action.
        /// </summary>
        private NodeAndLinkActionProcessor nodeAndLinkProcessor = new NodeAndLinkActionProcessor();
        public DrmUtilActionHandler()
        {
            AcceptedServices.Add(DeviceAction.ServiceTypeEnum.DRM_UTIL);
        }

        protected async override Task<DeviceActionHandlingResult> HandleInternal(DeviceAction action)
        {
            return nodeAndLinkProcessor.Process(action) ? DeviceActionHandlingResult.Succeeded : DeviceActionHandlingResult.Failed;
        }
    }
}

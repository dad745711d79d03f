using System;
using System.Threading.Tasks;
using Misc;

namespace Evvezo.ContentDelivery.ToDo.Handlers
{
    internal class FeatureSetActionHandler : ActionHandler
    {
        private const string FeaturesKey = "features";

        public FeatureSetActionHandler()
        {
            this.AcceptedServices.Add(DeviceAction.ServiceTypeEnum.FEATURE_SET);
        }

        /// <summary>
        /// Returns Succeeded whenever OnFeatureSetReceived does not throw; the raw payload JSON is
        /// passed on together with the "features" key.
        /// </summary>
        protected async override Task<DeviceActionHandlingResult> HandleInternal(DeviceAction action)
        {
            try
            {
                ToDoManager.OnFeatureSetReceived(action.PayloadJson, FeaturesKey);
                return DeviceActionHandlingResult.Succeeded;
            }
            catch (Exception ex)
            {
                LoggerFactory.Logger.LogError("FeatureSet device action error: " + ex);
                return DeviceActionHandlingResult.Failed;
            }
        }
    }
}

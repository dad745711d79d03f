using System;
using System.Threading.Tasks;
using Evvezo.Content.ViewModel.CopyPaste;
using Misc;

namespace Evvezo.ContentDelivery.ToDo.Handlers
{
    internal class NotifyEventActionHandler : ActionHandler
    {
        private PonrActionProcessor ponrProcessor = new PonrActionProcessor();
        private CopyPasteActionProcessor copyPasteProcessor;
        private PrintActionProcessor printProcessor = new PrintActionProcessor();
        private LicenseExpiryActionProcessor licenseExpiryProcessor = new LicenseExpiryActionProcessor();
        private SetFeatureActionProcessor setFeatureProcessor = new SetFeatureActionProcessor();
        private ForceUpgradeActionProcessor forceUpgradeProcessor = new ForceUpgradeActionProcessor();
        private MessageActionProcessor messageProcessor = new MessageActionProcessor();

        public NotifyEventActionHandler()
        {
            this.AcceptedServices.Add(DeviceAction.ServiceTypeEnum.NOTIFY_EVENT);

            CopyOperationsRepository opTotalRepository = new CopyOperationsRepository(
                (metricKey, totalCount) => ToDoManager.SendCopyOperationToCloud(metricKey, totalCount),
                storageSpace => 0);
            CopyLimitsManager m_copyLimitsManager = new CopyLimitsManager(CommonSettings.Instance, opTotalRepository);
            copyPasteProcessor = new CopyPasteActionProcessor(m_copyLimitsManager);
        }

        protected async override Task<DeviceActionHandlingResult> HandleInternal(DeviceAction action)
        {
            bool result = false;
            dynamic payload = action.Payload;

            try
            {
                // A payload without a Type member throws here and is caught below. A null Type
                // reaches the default case.
                string type = payload.Type;
                LoggerFactory.Logger.LogInfo("Handling notify event action type " + type);
                // Matching is exact and case-sensitive, so "print" is logged as unknown and fails.
                switch (type)
                {
                    case "PONR":
                        result = ponrProcessor.Process(action);
                        break;
                    case "CopyPaste":
                        result = copyPasteProcessor.Process(action);
                        break;
                    case "Print":
                        result = printProcessor.Process(action);
                        break;
                    case "LicenseExpiry":
                        result = licenseExpiryProcessor.Process(action);
                        break;
                    case "SetFeature":
                        result = setFeatureProcessor.Process(action);
                        break;
                    case "ForceUpgrade":
                        result = forceUpgradeProcessor.Process(action);
                        break;
                    case "Message":
                        result = messageProcessor.Process(action);
                        break;
                    default:
                        LoggerFactory.Logger.LogError("Unknown notify event action type " + type);
                        // Returns at once, so an unknown type is failed without reaching the
                        // result mapping below.
                        return DeviceActionHandlingResult.Failed;
                }
            }
            catch (Exception)
            {
                // A processor exception lands here too, so the logged action is the only detail
                // kept.
                LoggerFactory.Logger.LogError("Unknown notify event action " + action);
                return DeviceActionHandlingResult.Failed;
            }

            return result ? DeviceActionHandlingResult.Succeeded : DeviceActionHandlingResult.Failed;
        }
    }
}

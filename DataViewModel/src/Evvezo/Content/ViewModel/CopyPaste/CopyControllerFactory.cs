using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using AppResources;
using Evvezo.Content.ViewModel.CopyPaste.CopyInterceptors;
using Evvezo.ContentDelivery.ToDo;
using Evvezo.DataAccess;
using Misc;
using Newtonsoft.Json.Linq;

namespace Evvezo.Content.ViewModel.CopyPaste
{
    /// <summary>
    /// Builds the copy controller the program uses for text copied from a book: the DRM
    /// attributes from the native licence, the validators and interceptors below, and the given
    /// clipboard (the WPF Clipboard in the program).
    /// </summary>
    public static class CopyControllerFactory
    {
        public static CopyController Create(INotificationService notificationService, INetworkConnectionHelper networkConnectionHelper, IClipboard clipboard)
        {
            var appResourceManager = AppResourceManager.Instance;

            // Each operation is kept as a device action for the to-do loop to upload; the ones
            // not yet sent are the pending operations the offline quota counts.
            var copyOperationsRepository = new CopyOperationsRepository(
                (productId, copyCount) => ToDoManager.SendCopyOperationToCloud(productId, copyCount),
                GetPendingCopyOperationsValue);
            var copyLimitsManager = new CopyLimitsManager(CommonSettings.Instance, copyOperationsRepository);

            // Validators stop at the first refusal: preview mode, then a publisher that allows no
            // copying, before the limits that are computed from the publisher's allowance.
            var validators = new List<ICopyValidator>
            {
                new PreviewModeBeforeCopyInterceptor<string>(notificationService, appResourceManager),
                new PublisherDisallowedCopyValidator(notificationService, appResourceManager),
                new LimitReachedCopyValidator(copyLimitsManager, notificationService, appResourceManager),
                new OfflineQuotaCopyValidator(networkConnectionHelper, notificationService, copyLimitsManager, appResourceManager)
            };

            // The percentage notifiers read the usage before this copy is added to it, so they
            // come before ToDoActionCreatorAfterCopyInterceptor, which adds it.
            var interceptors = new List<ICopyInterceptor>
            {
                new StringContentWatermarkerCopyInterceptor(appResourceManager),
                new CopyActionsCounterInterceptor(CommonSettings.Instance, notificationService, appResourceManager),
                new PercentOf50UsedNotifierInterceptor(copyLimitsManager, notificationService, appResourceManager),
                new PercentOf70UsedNotifierInterceptor(copyLimitsManager, notificationService, appResourceManager),
                new PercentOf90UsedNotifierInterceptor(copyLimitsManager, notificationService, appResourceManager),
                new PercentOf95UsedNotifierInterceptor(copyLimitsManager, notificationService, appResourceManager),
                new ToDoActionCreatorAfterCopyInterceptor(copyLimitsManager)
            };

            return new CopyController(new CopyHandlersProvider(interceptors, validators), new BookDrmAttributesProvider(), clipboard);
        }

        /// <summary>
        /// Characters of the product's copy operations still waiting in the to-do queue.
        /// </summary>
        private static int GetPendingCopyOperationsValue(string productId)
        {
            var pendingActions = TodoClientStore.Instance.LoadDeviceActionDAOs(
                ((int)DeviceAction.ServiceTypeEnum.COPY_PASTE).ToString(CultureInfo.InvariantCulture),
                (int)Enumerations.StatusEnum.NOT_PROCESSED,
                DeviceUtils.DeviceId);

            return pendingActions
                .Select(action => JObject.Parse(action.Payload))
                .Where(payload => (string)payload["productId"] == productId)
                .Sum(payload => int.Parse((string)payload["copyCount"], CultureInfo.InvariantCulture));
        }
    }
}

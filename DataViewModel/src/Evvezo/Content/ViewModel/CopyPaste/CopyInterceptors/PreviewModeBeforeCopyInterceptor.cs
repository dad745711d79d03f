/*
 * Blocks copying from content that is in preview mode. The content's DRM attributes are checked
 * against the last trusted server time. If preview applies, a localized notification naming the
 * book is shown and the copy is reported as failed. Content outside preview mode passes straight
 * through with no notification.
 */
using System;
using System.Threading.Tasks;
using AppResources;
using Misc;

namespace Evvezo.Content.ViewModel.CopyPaste.CopyInterceptors
{
    public class PreviewModeBeforeCopyInterceptor<T> : ICopyValidator<T>
    {
        /// <summary>
        /// The message is a format string that receives the book name as its first argument.
        /// </summary>
        public const string CopyPastePreviewModelNotificationTitleResourceKey =
            "CopyPaste_PreviewModeCopyDisabled_NotificationTitle";

        public const string CopyPastePreviewModelNotificationMessageFormatResourceKey =
            "CopyPaste_PreviewModeCopyDisabled_NotificationMessageFormat";

        private readonly INotificationService m_notificationService;

        private readonly AppResourceManager m_appResourceManager;

        public PreviewModeBeforeCopyInterceptor(INotificationService notificationService, AppResourceManager appResourceManager)
        {
            if(notificationService == null)
                throw new ArgumentNullException("notificationService");

            if(appResourceManager == null)
                throw new ArgumentNullException("appResourceManager");

            m_notificationService = notificationService;
            m_appResourceManager = appResourceManager;
        }

        public async Task<CopyResult> Validate(ICopyContent<T> content)
        {
            // The check uses DeviceUtils.LastTrustedServerTimeSec, so the result depends on that
            // stored time value.
            var isInPreviewMode = content.DrmAttributes.isInPreviewMode(DeviceUtils.LastTrustedServerTimeSec);

            if(!isInPreviewMode)
                return CopyResult.Successful;

            var titleStr = m_appResourceManager.GetLocalizedString(CopyPastePreviewModelNotificationTitleResourceKey);

            var messageStrFormat = m_appResourceManager.GetLocalizedString(CopyPastePreviewModelNotificationMessageFormatResourceKey);

            var messageStr = string.Format(messageStrFormat, content.BookDetails.BookName);

            // The notification is awaited, so the failure result is returned only after Notify
            // completes, and an exception from Notify propagates instead.
            await m_notificationService.Notify(titleStr, messageStr);

            return CopyResult.FailedWithoutReentrace;
        }
    }
}

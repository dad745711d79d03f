/*
 * Rejects text copies from books whose DRM attributes do not permit copying, and shows the user a
 * localized notification naming the book. It reads content.DrmAttributes, which the copy
 * controller sets before any validator runs. A rejection returns FailedWithoutReentrace, which the
 * controller passes to the callback without writing to the clipboard.
 */
using System;
using System.Threading.Tasks;
using AppResources;
using Misc;

namespace Evvezo.Content.ViewModel.CopyPaste.CopyInterceptors
{
    public class PublisherDisallowedCopyValidator : ICopyValidator<string>
    {
        private const string PublisherDisallowedCopyNotificationTitleResourceKey = "CopyPaste_PublisherDisallowedCopyTitle";
        private const string PublisherDisallowedCopyNotificationContentFormatResourceKey = "CopyPaste_PublisherDisallowedCopyContentFormat";

        private readonly INotificationService m_notificationService;
        private readonly AppResourceManager m_appResourceManager;

        public PublisherDisallowedCopyValidator(INotificationService notificationService, AppResourceManager appResourceManager)
        {
            if (notificationService == null) throw new ArgumentNullException("notificationService");
            if (appResourceManager == null) throw new ArgumentNullException("appResourceManager");

            m_notificationService = notificationService;
            m_appResourceManager = appResourceManager;
        }

        private bool IsCopyAllowedByPublisher(ICopyContent<string> content)
        {
            // Both the copy-paste flag and the character total must be positive; zero or a
            // negative value in either one, for example drmCopyPaste 1 with totalCharacters 0,
            // disallows copying.
            return content.DrmAttributes.drmCopyPaste > 0 && content.DrmAttributes.totalCharacters > 0;
        }

        public async Task<CopyResult> Validate(ICopyContent<string> content)
        {
            var copyAllowedByPublisher = IsCopyAllowedByPublisher(content);
            if (copyAllowedByPublisher)
            {
                return CopyResult.Successful;
            }

            var notificationTitle = m_appResourceManager.GetLocalizedString(PublisherDisallowedCopyNotificationTitleResourceKey);
            var notificationContentFormat = m_appResourceManager.GetLocalizedString(PublisherDisallowedCopyNotificationContentFormatResourceKey);
            // The localized format takes the book name as placeholder {0}.
            var notificationContent = string.Format(notificationContentFormat, content.BookDetails.BookName);

            await m_notificationService.Notify(notificationTitle, notificationContent);
            return CopyResult.FailedWithoutReentrace;
        }
    }
}

/*
 * Configures the percentage-used notifier with a 95 percent threshold and the resource keys for
 * its notification title and message format. The limits manager, notification service and resource
 * manager are passed unchanged to PercentageUsedNotifierInterceptor.
 */
using AppResources;
using Misc;

namespace Evvezo.Content.ViewModel.CopyPaste.CopyInterceptors
{
    public class PercentOf95UsedNotifierInterceptor : PercentageUsedNotifierInterceptor
    {
        public PercentOf95UsedNotifierInterceptor(ICopyLimitsManager copyLimitsManager, INotificationService notificationService, AppResourceManager appResourceManager)
            : base(copyLimitsManager, notificationService, appResourceManager)
        {
        }

        protected override double Percentage
        {
            // The threshold is written as 95, not as the fraction 0.95.
            get { return 95; }
        }

        protected override string NotificationTitleResourceKey
        {
            get { return "CopyPaste_95PercentUsed_NotificationTitle"; }
        }

        protected override string NotificationMessageFormatResourceKey
        {
            get { return "CopyPaste_95PercentUsed_NotificationMessageFormat"; }
        }
    }
}

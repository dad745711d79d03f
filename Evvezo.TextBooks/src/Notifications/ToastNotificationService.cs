using System;
using System.Threading;
using System.Threading.Tasks;

namespace Misc
{
    /// <summary>
    /// The notification service of the desktop program: notifications are toasts.
    /// </summary>
    public class ToastNotificationService : INotificationService
    {
        public static readonly ToastNotificationService Instance = new ToastNotificationService();

        private ToastNotificationService()
        {
        }

        public Task Notify(string title, string message)
        {
            ToastHelper.DisplayTextToastWithHeaderAndBody(title, message);
            return Task.CompletedTask;
        }

        public Task Notify(string title, string message, CancellationToken cancellationToken)
        {
            ToastHelper.DisplayCancellableTextToastWithHeaderAndBody(title, message, cancellationToken);
            return Task.CompletedTask;
        }
    }
}

using System;

namespace Evvezo.ContentDelivery.ToDo
{
    public class BookNotificationArgs
    {
        public BookNotificationArgs(string productId, NotificationType notificationType)
        {
            NotificationType = notificationType;
            ProductId = productId;
        }

        public NotificationType NotificationType{get; private set;}

        public string ProductId { get; private set; }

        public override string ToString()
        {
            // Enum.GetName gives the member name, e.g. DrmLicenseDownloadFailed; a value with no
            // named member yields null and prints as empty.
            return "ProductId=" + ProductId + ", NotificationType=" + Enum.GetName(typeof(NotificationType), NotificationType);
        }
    }
}

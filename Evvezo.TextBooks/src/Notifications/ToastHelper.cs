using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Misc
{
    /// <summary>
    /// Shows toasts on the UI thread from any thread. A toast that cannot be shown is logged, and
    /// the work that asked for it goes on.
    /// </summary>
    public static class ToastHelper
    {
        private const int TextToastDuration = 5000;

        public static event Action<string> OnBookToastPressed = delegate { };

        public static void DisplayTextToastWithHeaderAndBody(string header, string body)
        {
            try
            {
                ShowText(header, body, CancellationToken.None, TextToastDuration);
            }
            catch (Exception ex)
            {
                LoggerFactory.Logger.LogError("Could not show a toast: " + ex);
            }
        }

        public static void DisplayCancellableTextToastWithHeaderAndBody(string header, string body, CancellationToken cancellationToken)
        {
            try
            {
                ShowText(header, body, cancellationToken, 0);
            }
            catch (Exception ex)
            {
                LoggerFactory.Logger.LogError("Could not show a toast: " + ex);
            }
        }

        public static Task<NotificationWindow> DisplayCancellableTextToastWithHeaderAndBodyAndPic(string header, string body, ImageSource picture, CancellationToken cancellationToken, int durationInMilliseconds)
        {
            return Application.Current.Dispatcher.InvokeAsync(() =>
            {
                var window = new NotificationWindow(header, body, picture);
                window.Show(durationInMilliseconds, cancellationToken);
                return window;
            }).Task;
        }

        /// <summary>
        /// Pressing the toast raises OnBookToastPressed with the book's product id.
        /// </summary>
        public static void DisplayBookDownloadCompleteToast(string imagePath, string header, string body, string productId)
        {
            try
            {
                ShowBook(imagePath, header, body, productId);
            }
            catch (Exception ex)
            {
                LoggerFactory.Logger.LogError("Could not show a toast: " + ex);
            }
        }

        private static void ShowText(string header, string body, CancellationToken cancellationToken, int durationInMilliseconds)
        {
            DisplayCancellableTextToastWithHeaderAndBodyAndPic(header, body, null, cancellationToken, durationInMilliseconds);
        }

        private static void ShowBook(string imagePath, string header, string body, string productId)
        {
            Application.Current.Dispatcher.InvokeAsync(() =>
            {
                var picture = string.IsNullOrEmpty(imagePath) ? null : new BitmapImage(new Uri(imagePath, UriKind.RelativeOrAbsolute));
                var window = new NotificationWindow(header, body, picture);
                window.MouseLeftButtonUp += (sender, args) =>
                {
                    window.Close();
                    OnBookToastPressed(productId);
                };
                window.Show(TextToastDuration * 4, CancellationToken.None);
            });
        }
    }
}

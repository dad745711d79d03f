using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Evvezo.TextBooks.Common
{
    public static class WindowExtensions
    {
        /// <summary>
        /// Brings the window to the front, restoring it when minimized.
        /// </summary>
        public static void ShowAndFocus(this Window window)
        {
            if (window.WindowState == WindowState.Minimized)
            {
                window.WindowState = WindowState.Normal;
            }

            window.Activate();
            window.Topmost = true;
            window.Topmost = false;
            window.Focus();
        }

        /// <summary>
        /// The top-left corner of the window's client area in screen pixels, which for a maximized
        /// window lies on the monitor it fills.
        /// </summary>
        public static Point GetAbsolutePosition(this Window window)
        {
            return window.PointToScreen(new Point(0, 0));
        }
    }

    public static class DependencyObjectExtensions
    {
        /// <summary>
        /// Every element of type T below this one in the visual tree, depth first.
        /// </summary>
        public static IEnumerable<T> FindChildren<T>(this DependencyObject parent) where T : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                var typedChild = child as T;
                if (typedChild != null)
                {
                    yield return typedChild;
                }

                foreach (var descendant in child.FindChildren<T>())
                {
                    yield return descendant;
                }
            }
        }
    }

    public static class StringExtensions
    {
        private static readonly Regex EmailRegex = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");

        public static bool IsEmail(this string text)
        {
            return text != null && EmailRegex.IsMatch(text);
        }
    }

    public static class WriteableBitmapExtensions
    {
        /// <summary>
        /// Copies the rectangle at (x, y) of the source pixels, laid out like the source bitmap,
        /// into the top-left corner of the destination bitmap.
        /// </summary>
        public static void CropTo(this WriteableBitmap source, byte[] sourcePixels, WriteableBitmap destination, int x, int y, int width, int height)
        {
            var stride = source.PixelWidth * ((source.Format.BitsPerPixel + 7) / 8);
            destination.WritePixels(new Int32Rect(x, y, width, height), sourcePixels, stride, 0, 0);
        }
    }
}

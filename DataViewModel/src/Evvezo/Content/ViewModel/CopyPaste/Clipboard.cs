/*
 * Pushes copy content to the system clipboard, choosing between image and text by the generic type
 * argument T rather than by the runtime type of the value.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Imaging;

namespace Evvezo.Content.ViewModel.CopyPaste
{
    public class Clipboard : IClipboard
    {
        public async Task Push<T>(ICopyContent<T> content)
        {
            if (content == null) throw new ArgumentNullException("content");

            var contentType = typeof(T);
            // A T of BitmapSource or a subclass goes out as an image, and T of string goes out as
            // text; for any other T, including object, nothing is written.
            if (typeof(BitmapSource).IsAssignableFrom(contentType))
            {
                System.Windows.Clipboard.SetImage(content.Content as BitmapSource);
                return;
            }
            if (typeof(string).IsAssignableFrom(contentType))
            {
                System.Windows.Clipboard.SetText(content.Content as string);
                return;
            }

        }
    }
}

/*
 * Two WPF binding helpers used for journal notes. PenNoteImageValueConverter loads an image file
 * into a BitmapImage through an in-memory copy of the file. RichTextBinder defines an attached
 * RichText property whose change callback converts an HTML string to XAML and loads it into the
 * target RichTextBox, replacing its content.
 */
namespace Evvezo.TextBooks.Journal.Helper
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Data;
    using System.IO;
    using System.Windows.Media.Imaging;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using MarkupConverter;
    using System.Web;

    /// <summary>
    /// Convert the image file path into an image object
    /// </summary>
    public class PenNoteImageValueConverter : IValueConverter
    {
        /// <summary>
        /// A null path or a missing file yields an empty BitmapImage rather than null.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The cast throws if the bound value is not a string or null.
            string imgPath = (string)value;
            var bitmapImage = new BitmapImage();
            if (imgPath != null)
            {
                // Forward slashes become backslashes, so "notes/a.png" turns into "notes\a.png"
                // before the existence check.
                imgPath = imgPath.Replace("/", "\\");
                if (!System.IO.File.Exists(imgPath)) return bitmapImage;
                // The file is copied into memory and its stream closed before decoding, so the
                // bitmap reads from the MemoryStream and not from the file.
                FileStream fs = System.IO.File.OpenRead(imgPath);
                MemoryStream ms = new MemoryStream();
                fs.CopyTo(ms);
                // Rewinding is needed because CopyTo leaves the memory stream at its end, and
                // decoding must start at byte 0.
                ms.Seek(0, SeekOrigin.Begin);
                fs.Close();
                fs.Dispose();

                bitmapImage.BeginInit();
                bitmapImage.StreamSource = ms;
                ms.Flush();
                bitmapImage.EndInit();
            }

            return bitmapImage;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException("Not implemented.");
        }
    }

    /// <summary>
    /// Convert the content of HTML type to a rich text box.
    /// </summary>
    public class RichTextBinder
    {
        /// <summary>
        /// The default is an empty string, and the callback runs every time the value changes.
        /// </summary>
        public static readonly DependencyProperty RichTextProperty = DependencyProperty.RegisterAttached("RichText",
            typeof(string),
            typeof(RichTextBinder),
            new PropertyMetadata(string.Empty, callback));

        public static string GetRichText(DependencyObject obj)
        {
            return (string)obj.GetValue(RichTextProperty);
        }

        public static void SetRichText(DependencyObject obj, string value)
        {
            obj.SetValue(RichTextProperty, value);
        }

        private static void callback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // This cast sits outside the try, so attaching the property to anything but a
            // RichTextBox throws instead of being logged.
            RichTextBox rtb = (RichTextBox)d;
            try
            {
                if (e.NewValue != null)
                {
                    string xamlString = HtmlToXamlConverter.ConvertHtmlToXaml(e.NewValue.ToString(), false);
                    // The range spans the whole document, so Load replaces all existing content
                    // with the converted text.
                    TextRange textRange = new TextRange(rtb.Document.ContentStart, rtb.Document.ContentEnd);
                    using (MemoryStream stream = new MemoryStream())
                    {
                        using (StreamWriter writer = new StreamWriter(stream))
                        {
                            writer.Write(xamlString);
                            writer.Flush();
                            // After flushing, the stream is rewound so Load reads the XAML from
                            // its start.
                            stream.Seek(0, System.IO.SeekOrigin.Begin);
                            textRange.Load(stream, System.Windows.DataFormats.Xaml);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Conversion or load failures are logged and not rethrown.
                Misc.LoggerFactory.Logger.LogError(ex);
            }
        }

    }
}

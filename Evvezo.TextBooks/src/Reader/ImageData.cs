/*
 * Holds one page's bitmap and pixel buffer, with change notifications for binding. CreateBuffers
 * sizes a Bgra32 WriteableBitmap from PageWidth and PageHeight, allocates a matching byte array
 * and passes it to Page.setSurface, so Page must be set first. Render copies that array into the
 * bitmap once, and does so again only after repaintHandler clears the _rendered flag. CleanPixmap
 * drops the buffers and Page, while SetBrushFromInvisible replaces the brush with an image decoded
 * from _bmpEncoderStream when that stream exists.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using Evvezo.TextBooks.Common;
using Misc;

namespace Evvezo.TextBooks.Reader
{
    public class ImageData : BindableBase
    {
        private Stream _pixelStream;
        private byte[] _dstPixels;
        private WriteableBitmap _pageBrush;
        private int _pageWidth;
        private int _pageHeight;
        private int _topOffset;
        private int _letterBoxWidth;
        private bool _letterBoxVisible;
        private MemoryStream _bmpEncoderStream;
        private int stride;
        private bool _rendered;

        public int PageNumber { get; set; }

        /// <summary>
        /// Height over width of the page.
        /// </summary>
        public double Ratio { get; set; }

        public WriteableBitmap PageBrush
        {
            get { return _pageBrush; }
            set
            {
                _pageBrush = value;
                OnPropertyChanged("PageBrush");
            }
        }

        public int PageWidth
        {
            get { return _pageWidth; }
            set
            {
                _pageWidth = value;
                OnPropertyChanged("PageWidth");
            }
        }

        public int PageHeight
        {
            get { return _pageHeight; }
            set
            {
                _pageHeight = value;
                OnPropertyChanged("PageHeight");
            }
        }

        public int TopOffset
        {
            get { return _topOffset; }
            set { SetProperty(ref _topOffset, value, "TopOffset"); }
        }

        public int LetterBoxWidth
        {
            get { return _letterBoxWidth; }
            set { SetProperty(ref _letterBoxWidth, value, "LetterBoxWidth"); }
        }

        // This is a way for the view model to control visibility of the letter boxing
        public bool LetterBoxVisible
        {
            get { return _letterBoxVisible; }
            set { SetProperty(ref _letterBoxVisible, value, "LetterBoxVisible"); }
        }

        public SynchronizationContext SyncContext { get; set; }
        public NativeReader.Page Page { get; set; }

        public byte[] DstPixels
        {
            get { return _dstPixels; }
        }

        /// <summary>
        /// Buffers are released only when a brush exists, but _rendered and Page are reset every
        /// time, so a later CreateBuffers needs a new Page.
        /// </summary>
        void CleanBrush() 
        {
            if (PageBrush != null)
            {
                _pageBrush = null;
                // The PageBrush setter does not compare values, so assigning null after clearing
                // the field still raises the PageBrush change notification.
                PageBrush = null;
                _dstPixels = null;
                _pixelStream = null;
            }
            _rendered = false;
            Page = null;
        }

        public void CleanPixmap()
        {
            try {
                CleanBrush ();

            }
            catch (Exception ex) {
                LoggerFactory.Logger.LogDebug(ex.Message);
                LoggerFactory.Logger.LogDebug(ex.StackTrace);
                throw;
            }
        }

        public void SetBrushFromInvisible()
        {
            // CleanBrush nulls the pixel buffers first, so Render returns early for the static
            // image loaded here.
            CleanBrush();
            try {
                var image = new BitmapImage();        
                if (_bmpEncoderStream != null) {
                    _bmpEncoderStream.Position = 0;
                    image.BeginInit();
                    // OnLoad makes EndInit read the whole stream, which is why the stream can be
                    // disposed right after the WriteableBitmap is built.
                    image.CacheOption = BitmapCacheOption.OnLoad;
                    image.StreamSource = _bmpEncoderStream;
                    image.EndInit();
                    PageBrush = new WriteableBitmap(image);
                    _bmpEncoderStream.Dispose();                   
                    _bmpEncoderStream = null;
                }
            }
            catch (Exception ex) {
                LoggerFactory.Logger.LogDebug(ex.Message);
                LoggerFactory.Logger.LogDebug(ex.StackTrace);
                throw;
            }
        }

        public bool RenderOccured { get; set; }

        /// <summary>
        /// Both arguments are ignored, so any repaint marks the page stale and the next Render
        /// copies the buffer again.
        /// </summary>
        public void repaintHandler(NativeReader.Page page, NativeReader.Rect rect)
        {
            _rendered = false;
        }

        public void Render()
        {
            // Render needs CreateBuffers to have run, so after CleanPixmap or
            // SetBrushFromInvisible it does nothing.
            if (DstPixels == null || _pixelStream == null || PageBrush == null)
                return;
            if (_rendered)
                return;

            _rendered = true;
            RenderOccured = true;
            _pageBrush.Lock();
            // The whole buffer is copied in one call, using the stride computed in CreateBuffers.
            _pageBrush.WritePixels(new Int32Rect(0, 0, _pageBrush.PixelWidth, _pageBrush.PixelHeight), DstPixels, stride, 0);
            _pageBrush.AddDirtyRect(new Int32Rect(0, 0, _pageBrush.PixelWidth, _pageBrush.PixelHeight));
            _pageBrush.Unlock();
        }

        public void CreateBuffers()
        {
            PageBrush = new WriteableBitmap(PageWidth, PageHeight, 96, 96, PixelFormats.Bgra32, null);
            _pixelStream = new MemoryStream();

            // Finds stride
            int bytesPerPixel = (PageBrush.Format.BitsPerPixel + 7) / 8;
            stride = PageBrush.PixelWidth * bytesPerPixel;
            int arrayLength = stride * PageBrush.PixelHeight;
            _dstPixels = new byte[arrayLength];
            // Page is dereferenced here without a null check. The page draws into DstPixels, and
            // Render later copies that array into the bitmap.
            Page.setSurface (PageWidth, PageHeight, DstPixels);
        }
    }
}

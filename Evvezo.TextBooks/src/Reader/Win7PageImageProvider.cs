/*
 * Page image provider sized to the main window's height and a given page width, with the image
 * width capped at _maxWidth. It draws each smart link's indicator icon, taken from the book's
 * enhancedContent\Icons folder, into the bottom-right corner of the link's frame on the current
 * page. It also reads highlight snapshot rectangles back from the current native page;
 * ProcessHighlightSnapshot does nothing here.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Imaging;
using Evvezo.DataAccess;
using Evvezo.DataAccess.BookReader;
using DataViewModel.Model;
using Misc;
using NativeReader;
using HorizontalAlignment = System.Windows.HorizontalAlignment;
using Point = System.Windows.Point;
using Rect = NativeReader.Rect;
using VerticalAlignment = System.Windows.VerticalAlignment;

namespace Evvezo.TextBooks.Reader
{
    public class Win7PageImageProvider : PageImageProvider
    {
        #region Constructors

#region Highlight Snapshot Fields
        private HighlightSnapshotManager HighlightSnapshotManager;

        #endregion
        public Win7PageImageProvider(BookInstance bdp, double pageWidth) : base(bdp)
        {
            // The main window height is read once, at construction, so later resizes are not
            // reflected in these bounds.
            DeviceBoundary = new Rect
            {
                height = (int) Application.Current.MainWindow.ActualHeight,
                width = (int) pageWidth
            };

            // When pageWidth exceeds _maxWidth, the image is narrower than the device area.
            ImageBoundary = new Rect
            {
                height = DeviceBoundary.height,
                width = Math.Min(DeviceBoundary.width, _maxWidth)
            };
            
            InitBrushSrc(bdp.NumberOfPages);

            HighlightSnapshotManager = new HighlightSnapshotManager(WindowsStorageWrapperFactory.GetWrapper(), WorkingFolders.Instance, bdp.ProductId);
            
        }

        #endregion

        protected override Rect DeviceBoundary { get; set; }

        public override Rect ImageBoundary { get; set; }

        protected override async Task AddLinkIndicatorToPage(string bookPath, SmartLinkBaseObject link)
        {
            // A null book path draws nothing.
            if (bookPath != null)
            {
                var iconPath = string.Format("{0}\\{1}\\{2}",
                    bookPath,
                    "enhancedContent",
                    "Icons");

                // Only the last '/' segment of LinkIndicatorName is used; "a/b/star.png" resolves
                // to bookPath\enhancedContent\Icons\star.png. A missing file draws nothing, and
                // any error is logged, not rethrown.
                var iconName = link.LinkIndicatorName.Split(new[] { "/" }, StringSplitOptions.None).Last();
                var fileLocation = string.Format("{0}\\{1}",
                    iconPath,
                    iconName);

                try
                {
                    var fileExists = await WindowsStorageWrapperFactory.GetWrapper().DoesFileExists(iconPath, iconName);
                    if (fileExists)
                    {
                        var bitImage = new BitmapImage(new Uri(@fileLocation, UriKind.RelativeOrAbsolute));
                        WriteableBitmap writeableBitmap = new WriteableBitmap(bitImage);
                        // The icon's right and bottom edges line up with the frame's edges; for a
                        // frame with X=100 and Width=50 and a 20-wide icon, x is 130.
                        int x = (int)(link.Frame.X + link.Frame.Width - bitImage.Width);
                        int y = (int)(link.Frame.Y + link.Frame.Height - bitImage.Height);
                        int w = (int)bitImage.Width;
                        int h = (int)bitImage.Height;
                        // The WriteableBitmap's BackBuffer pointer is what hands the icon pixels
                        // to the native page.
                        CurrentPage.addImageAtCoordinates(x, y, w, h, writeableBitmap.BackBuffer);
                    }
                }
                catch (Exception e)
                {
                    LoggerFactory.Logger.LogError("Error while adding smartlink icon to page:" + e);
                }
            }
        }


        protected override async Task ProcessHighlightSnapshot(int highlightId, HighlightChangedState state)
        {
        }
        public Tuple<Point, Point> GetHighlightCoordinates(int highlightId)
        {
            // With no current page, two zero points are returned.
            if (CurrentPage == null)
                return new Tuple<Point, Point>(new Point(), new Point());

            int[] coordinates = CurrentPage.getHighlightSnapshotCoords(highlightId);

            // The first four array entries are read as left, top, right and bottom.
            Point topLeftPoint = new Point(coordinates[0], coordinates[1]);
            Point bottomRightPoint = new Point(coordinates[2], coordinates[3]);

            return new Tuple<Point, Point>(topLeftPoint, bottomRightPoint);
        }
    }
}

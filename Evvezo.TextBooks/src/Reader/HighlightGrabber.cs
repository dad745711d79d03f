using System.Windows;
using System.Windows.Controls;

namespace Evvezo.TextBooks.Reader
{
    /// <summary>
    /// One end of a highlight that the reader drags to resize it. It sits in a Canvas over the page
    /// surface, centred on the end it marks, so its Canvas position is in surface coordinates. The
    /// reader's clean-up takes it off the Canvas on every press, before the press is tested against
    /// it, so the test goes by the place it was shown at; hidden by HighlightGrabber, it has none.
    /// </summary>
    public class HightlightGrabberControl : UserControl
    {
        public bool ContainsPoint(Point point)
        {
            var bounds = new Rect(Canvas.GetLeft(this), Canvas.GetTop(this), Width, Height);
            return bounds.Contains(point);
        }

        /// <summary>
        /// The surface point the grabber marks.
        /// </summary>
        public Point Position
        {
            get { return new Point(Canvas.GetLeft(this) + Width / 2, Canvas.GetTop(this) + Height / 2); }
        }

        /// <summary>
        /// Shows the grabber on the canvas at a surface point.
        /// </summary>
        public void ShowAt(Canvas canvas, Point position)
        {
            if (Parent == null)
            {
                canvas.Children.Add(this);
            }
            Canvas.SetLeft(this, position.X - Width / 2);
            Canvas.SetTop(this, position.Y - Height / 2);
            Visibility = Visibility.Visible;
        }
    }

    /// <summary>
    /// The pair of grabbers of the highlight being edited, and which of them is being dragged.
    /// </summary>
    public class HighlightGrabber
    {
        private readonly HightlightGrabberControl _leftGrabber;
        private readonly HightlightGrabberControl _rightGrabber;

        public HighlightGrabber(HightlightGrabberControl leftGrabber, HightlightGrabberControl rightGrabber)
        {
            _leftGrabber = leftGrabber;
            _rightGrabber = rightGrabber;
        }

        public HightlightGrabberControl CurrentGrabber { get; set; }

        public void HideGrabbers()
        {
            foreach (var grabber in new[] { _leftGrabber, _rightGrabber })
            {
                grabber.Visibility = Visibility.Collapsed;
                Canvas.SetLeft(grabber, double.NaN);
                Canvas.SetTop(grabber, double.NaN);
            }
        }
    }

    /// <summary>
    /// Shows the page around a dragged grabber enlarged; ImageData is the page on show.
    /// </summary>
    public class HighlightMagnifier : UserControl
    {
        public ImageData ImageData { get; set; }
    }
}

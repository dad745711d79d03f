using System.Windows;
using System.Windows.Controls;

namespace Evvezo.TextBooks.Reader
{
    /// <summary>
    /// One end of a highlight that the reader drags to resize it. It sits in a Canvas over the page
    /// surface, so its Canvas position is in surface coordinates.
    /// </summary>
    public class HightlightGrabberControl : UserControl
    {
        public bool ContainsPoint(Point point)
        {
            if (Visibility != Visibility.Visible || !(Parent is Canvas))
            {
                return false;
            }
            var bounds = new Rect(Canvas.GetLeft(this), Canvas.GetTop(this), ActualWidth, ActualHeight);
            return bounds.Contains(point);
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
            _leftGrabber.Visibility = Visibility.Collapsed;
            _rightGrabber.Visibility = Visibility.Collapsed;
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

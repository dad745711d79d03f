using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace Evvezo.TextBooks.Controls
{
    /// <summary>
    /// Busy indicator: a turning arc, shown while a page or a server call is busy. It starts
    /// hidden.
    /// </summary>
    public class BizzySpinner : UserControl
    {
        private readonly RotateTransform _rotation = new RotateTransform();
        private bool _spin;

        public BizzySpinner()
        {
            Content = new Path
            {
                Width = 32,
                Height = 32,
                Stroke = Brushes.Gray,
                StrokeThickness = 4,
                Data = Geometry.Parse("M 16,2 A 14,14 0 1 1 2,16"),
                RenderTransformOrigin = new Point(0.5, 0.5),
                RenderTransform = _rotation
            };
            HorizontalAlignment = HorizontalAlignment.Center;
            VerticalAlignment = VerticalAlignment.Center;
            Visibility = Visibility.Collapsed;
        }

        public bool Spin
        {
            get { return _spin; }
            set
            {
                _spin = value;
                var animation = value
                    ? new DoubleAnimation(0, 360, new Duration(TimeSpan.FromSeconds(1))) { RepeatBehavior = RepeatBehavior.Forever }
                    : null;
                _rotation.BeginAnimation(RotateTransform.AngleProperty, animation);
            }
        }

        public void ToggleBusyIndicator(bool isBusy)
        {
            Visibility = isBusy ? Visibility.Visible : Visibility.Collapsed;
            Spin = isBusy;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;

namespace Misc
{
    /// <summary>
    /// A toast: a small window in the bottom-right corner of the work area, above the toasts
    /// already open. It closes after its duration, when its token is cancelled, or when closed by
    /// the one who opened it.
    /// </summary>
    public partial class NotificationWindow : Window
    {
        private static readonly List<NotificationWindow> OpenWindows = new List<NotificationWindow>();

        public NotificationWindow(string header, string body, ImageSource picture)
        {
            InitializeComponent();
            HeaderTextBlock.Text = header;
            BodyTextBlock.Text = body;
            if (picture != null)
            {
                PictureImage.Source = picture;
                PictureImage.Visibility = Visibility.Visible;
            }

            Loaded += (sender, args) => PlaceAboveOpenWindows();
            Closed += (sender, args) => OpenWindows.Remove(this);
        }

        /// <summary>
        /// A duration of 0 or less keeps the toast until the token is cancelled.
        /// </summary>
        public void Show(int durationInMilliseconds, CancellationToken cancellationToken)
        {
            Show();

            if (durationInMilliseconds > 0)
            {
                var timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(durationInMilliseconds) };
                timer.Tick += (sender, args) =>
                {
                    timer.Stop();
                    Close();
                };
                timer.Start();
            }

            cancellationToken.Register(() => Dispatcher.InvokeAsync(Close));
        }

        private void PlaceAboveOpenWindows()
        {
            var workArea = SystemParameters.WorkArea;
            var occupiedHeight = OpenWindows.Sum(w => w.ActualHeight + 10);
            Left = workArea.Right - ActualWidth - 10;
            Top = workArea.Bottom - ActualHeight - 10 - occupiedHeight;
            OpenWindows.Add(this);
        }
    }
}

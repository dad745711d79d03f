/*
 * Plays a video preview with play/pause, two zoom heights, a position slider, and elapsed and
 * remaining time text refreshed each second by a DispatcherTimer. Playback starts in the
 * constructor. SetupTimer runs from the constructor, from MediaOpened and from Play. Each call
 * stops and unhooks the existing timer before creating a new one, so only the newest timer raises
 * Timer_Tick. MediaEnded stops both the video and the timer and resets the slider to 0.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
namespace Evvezo.TextBooks.Journal
{
    public partial class VideoPreview : Page
    {
        #region Fields
        private const int SIXTY = 60;
        private DataViewModel.ThumbnailImagePreviewViewModel thumbnailImagePreviewViewModel;
        private DispatcherTimer timer;       
        #endregion
        #region Constructor
        public VideoPreview()
        {
            InitializeComponent();
            videoPagePreview.Play();
            thumbnailImagePreviewViewModel = DataViewModel.ThumbnailImagePreviewViewModel.SharedVM();
            this.DataContext = thumbnailImagePreviewViewModel;
            this.SetupTimer();                       
        }
        #endregion
        #region Private Methods
        private void BtnPlay_Click(object sender, RoutedEventArgs e)
        {          
            SetupTimer();
            videoPagePreview.Play();
            btnPause.Visibility = System.Windows.Visibility.Visible;
            btnPlay.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void BtnPause_Click(object sender, RoutedEventArgs e)
        {
            videoPagePreview.Pause();
            btnPlay.Visibility = System.Windows.Visibility.Visible;
            btnPause.Visibility = System.Windows.Visibility.Collapsed;            
        }

        private void BtnZoomIn_Click(object sender, RoutedEventArgs e)
        {
            // Zoom in and out only switch the video height between 400 and 300 and swap which of
            // the two buttons is visible.
            videoPagePreview.Height = 400;
            btnZoomOut.Visibility = Visibility.Visible;
            btnZoomIn.Visibility = Visibility.Collapsed;
        }

        private void BtnZoomOut_Click(object sender, RoutedEventArgs e)
        {
            videoPagePreview.Height = 300;
            btnZoomIn.Visibility = Visibility.Visible;
            btnZoomOut.Visibility = Visibility.Collapsed;
        }

        private void VideoPagePreview_MediaOpened(object sender, RoutedEventArgs e)
        {
            // Setting the slider's maximum to the total seconds puts it in the same unit as the
            // Position.TotalSeconds value assigned to it on each tick.
            slider.Maximum = videoPagePreview.NaturalDuration.TimeSpan.TotalSeconds;
            this.SetupTimer();
        }

        private void VideoPagePreview_MediaEnded(object sender, RoutedEventArgs e)
        {
            videoPagePreview.Stop();
            this.StopTimer();
            slider.Value = 0;
            btnPlay.Visibility = System.Windows.Visibility.Visible;
            btnPause.Visibility = System.Windows.Visibility.Collapsed;
        }
        private void Timer_Tick(object sender, object e)
        {
            slider.Value = videoPagePreview.Position.TotalSeconds;
            // Keeps the integer part of TotalMinutes by splitting its invariant-culture text at
            // '.', then appends the Seconds component without zero padding. For example, a
            // position of 125.4 s gives "2:5".
            txtTotalDuration.Text = videoPagePreview.Position.TotalMinutes.ToString(CultureInfo.InvariantCulture).Split('.')[0] + ":" + videoPagePreview.Position.Seconds;
            if (videoPagePreview.NaturalDuration.HasTimeSpan)
            {
                // Remaining time is computed only when the total duration is known. For example, a
                // total of 200 s at position 65.5 leaves 134.5; 134.5 % 60 = 14.5 gives "14" and
                // 134.5 / 60 ≈ 2.24 gives "2", so the text is "-2:14".
                double temp = videoPagePreview.NaturalDuration.TimeSpan.TotalSeconds - videoPagePreview.Position.TotalSeconds;
                double remainingSeconds = temp % SIXTY;
                double remainingMinutes = temp / SIXTY;
                txtRemainingDuration.Text = "-" + remainingMinutes.ToString(CultureInfo.InvariantCulture).Split('.')[0] + ":" + remainingSeconds.ToString(CultureInfo.InvariantCulture).Split('.')[0];
            }
        }
        private void SetupTimer()
        {
            if (timer != null)
            {
                StopTimer();
            }
            timer = new DispatcherTimer();
            // The TimeSpan(days, hours, minutes, seconds) constructor gives a one-second interval.
            timer.Interval = new TimeSpan(0, 0, 0, 1);
            StartTimer();
        }
        /// <summary>
        /// Expects timer to be non-null. Removing the Tick handler stops a replaced timer from
        /// calling Timer_Tick.
        /// </summary>
        private void StopTimer()
        {
            timer.Stop();
            timer.Tick -= Timer_Tick;
        }
        private void StartTimer()
        {
            timer.Tick += Timer_Tick;
            timer.Start();
        }

         private void GoBack(object sender, MouseButtonEventArgs e)
         {
             // Navigates back only when the navigation history has an entry.
             if (NavigationService.CanGoBack)
             {
                 NavigationService.GoBack();
             }
         }
        #endregion
    }
}

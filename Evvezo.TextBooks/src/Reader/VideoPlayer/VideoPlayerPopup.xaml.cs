/*
 * Wraps a media player in a popup that shows one online video with a play/pause toggle, a timeline
 * slider and an elapsed-time label. Show only sets the source; the player's media-opened handler
 * then sizes and centres the popup, opens it, sets up the slider and starts playback, while the
 * failure handler hides the busy indicator and logs the error. A one-second timer copies the play
 * position into the slider. A flag marks those copies so the slider's change handler seeks only on
 * user drags. A double click switches between a window-filling layout and a layout fitted to the
 * video.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using AppResources.Localized;
using Evvezo.TextBooks.UIDelegates;
using Misc;
using MessageBox = System.Windows.MessageBox;

namespace Evvezo.TextBooks.Reader.VideoPlayer
{
    public sealed partial class VideoPlayerPopup : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Raised after a video has opened, been laid out and started playing.
        /// </summary>
        public event VideoOpenedHandler OnVideoOpened;
        
        /// <summary>
        /// Reflects the popup's own open state; Show leaves the popup closed until the media-opened
        /// handler opens it.
        /// </summary>
        public bool IsOpen
        {
            get { return VideoPopup.IsOpen; }
        }

        /// <summary>
        /// Ticks once a second while playing, pushing the current position into the slider and
        /// refreshing the time label.
        /// </summary>
        private DispatcherTimer seekTimer;
        private string _elapsedTime;
        /// <summary>
        /// Text shown as "position / duration"; it raises PropertyChanged so the binding on the
        /// popup, whose DataContext is this control, updates.
        /// </summary>
        public string ElapsedTime
        {
            get { return _elapsedTime; }
            set
            {
                _elapsedTime = value;
                OnPropertyChanged("ElapsedTime");
            }
        }

        /// <summary>
        /// The cast requires the running application to be an ApplicationShell, which Show reads
        /// for network availability.
        /// </summary>
        private ApplicationShell _app = (ApplicationShell)Application.Current;
        /// <summary>
        /// A busy indicator owned by the caller, shown while media loads and hidden on open,
        /// failure or close.
        /// </summary>
        private ProgressBar progressWaiting;
        private bool _isPlaying;
        /// <summary>
        /// True only while the timer is writing the slider, so SeekToMediaPosition does not seek
        /// back to that same position.
        /// </summary>
        private bool _isTimerUpdatingSlider;
        
        public VideoPlayerPopup(ProgressBar progressWaiting)
        {
            this.progressWaiting = progressWaiting;
            InitializeComponent();

            if (seekTimer == null)
            {
                seekTimer = new DispatcherTimer {Interval = TimeSpan.FromSeconds(1)};
                seekTimer.Tick += seekTimerTick;
            }

            PlayButton.Click += PlayButtonOnClick;
            
            // Popup content binds to ElapsedTime, so its DataContext must be this control.
            VideoPopup.DataContext = this;
        }

        /// <summary>
        /// Toggled by every double click; true while the popup fills the main window.
        /// </summary>
        private bool _isPlayerFullScreen;   

        private void MediaPlayer_OnDoubleTapped(object sender, RoutedEventArgs e)
        {
            if (_isPlayerFullScreen)
            {
                ResetPlayerPositionToCenter();
            }
            else
            {
                // Fills the main window and gives the player its full width, keeping 80 px of
                // height for the controls below it.
                VideoPopup.PlacementTarget = Application.Current.MainWindow;
                VideoPopup.PlacementRectangle = new Rect(Application.Current.MainWindow.RenderSize); 
                VideoPopup.Placement = PlacementMode.Center;
                mediaPlayer.Height = Application.Current.MainWindow.ActualHeight-80;
                mediaPlayer.Width = Application.Current.MainWindow.ActualWidth;
                VideoPopup.Height = Application.Current.MainWindow.ActualHeight;
                VideoPopup.Width = Application.Current.MainWindow.ActualWidth;
                VideoPopup.HorizontalOffset = 0;
                VideoPopup.VerticalOffset = 0;
                VideoPopup.UpdateLayout(); 
            }
            
            _isPlayerFullScreen = !_isPlayerFullScreen;
        }

        private void VideoPopup_OnClosed(object sender, EventArgs eventArgs)
        {
            progressWaiting.Visibility = Visibility.Collapsed;
            // Detaches the tick handler so a closed popup stops updating the slider;
            // InitPlayerControls attaches it again when the next video opens.
            seekTimer.Tick -= seekTimerTick;
        }

        public void ResetPlayerPositionToCenter()
        {
            VideoPopup.PlacementTarget = Application.Current.MainWindow;
            VideoPopup.PlacementRectangle = new Rect(Application.Current.MainWindow.RenderSize); 
            VideoPopup.Placement = PlacementMode.Center;

            //special VideoPopup.Width/VideoPopup.Height reset for "opening video player" case
            if (mediaPlayer.NaturalVideoWidth == 0 && mediaPlayer.NaturalVideoHeight == 0)
            {
                VideoPopup.Width = 300;
                VideoPopup.Height = 80;
            }
            else
            {
                try
                {
                    //capped at 100px gap between application window bordes & popup controll
                    var mainWndWidth = Application.Current.MainWindow.ActualWidth - 100; 
                    //capped at 100px gap between application window bordes & popup controll
                    var mainWndHeight = Application.Current.MainWindow.ActualHeight - 100;

                    // Each side is the smaller of the video size and the window size less 100; 80
                    // px of height is kept for controls. Example: window 1000 x 700 and video 1280
                    // x 720 give a 900 x 600 popup and a 900 x 520 player.
                    VideoPopup.Width = mediaPlayer.NaturalVideoWidth < mainWndWidth ? mediaPlayer.NaturalVideoWidth : mainWndWidth;
                    VideoPopup.Height = mediaPlayer.NaturalVideoHeight + 80 < mainWndHeight ? mediaPlayer.NaturalVideoHeight + 80 : mainWndHeight;

                    mediaPlayer.Width = VideoPopup.Width;
                    mediaPlayer.Height = VideoPopup.Height - 80;
                }
                catch (Exception ex)
                {
                     LoggerFactory.Logger.LogError(string.Format("Error while trying to recompute html links window position:{0}", ex));
                }
            }
            
            VideoPopup.UpdateLayout();
        }

        /// <summary>
        /// Playback needs a network connection; without one, a toast is shown and nothing else
        /// changes.
        /// </summary>
        public void Show(Uri uri)
        {
            if (!_app.InternetConnectionAvailable)
            {
                ToastHelper.DisplayTextToastWithHeaderAndBody(Strings.ErrorTitle_InternetRequired, Strings.ErrorMessage_InternetRequired);
                return;
            }
            
            // The popup stays hidden and the busy indicator shows until MediaOpened or MediaFailed
            // fires for the new source.
            VideoPopup.Visibility = Visibility.Collapsed;
            progressWaiting.Visibility = Visibility.Visible;
            mediaPlayer.Source = uri;
        }

        public void Hide()
        {
            // Stops playback and clears the source so the stream is released; closing the popup
            // also raises VideoPopup_OnClosed.
            VideoPopup.IsOpen = false;
            mediaPlayer.Stop();
            mediaPlayer.Source = null;
        }

        private void MediaPlayer_OnMediaOpened(object sender, RoutedEventArgs e)
        {
            // Sizing runs here because the natural video size is known only once media has opened.
            ResetPlayerPositionToCenter();
            // On the toggle, unchecked means playing and checked means paused, so it is cleared
            // before playback starts.
            PlayButton.IsChecked = false;

            progressWaiting.Visibility = Visibility.Collapsed;
            VideoPopup.Visibility = Visibility.Visible;

            // Stops first so playback and the timer start from zero once the controls are reset.
            StopPlayer();
            VideoPopup.IsOpen = true;

            InitPlayerControls();
            StartPlayer();

            if (OnVideoOpened != null)
            {
                OnVideoOpened();
            }
        }

        private void StartPlayer()
        {
            SetElapsedTime();
            
            if (mediaPlayer != null)
            {
                mediaPlayer.Play();
            }

            if (seekTimer != null)
            {
                seekTimer.Start();
            }

            _isPlaying = true;
        }

        /// <summary>
        /// Removing the handler before adding it keeps exactly one subscription, however many
        /// videos are opened.
        /// </summary>
        private void InitPlayerControls()
        {
            if (seekTimer != null)
            {
                //unsubscribe any previous active subscriptions
                seekTimer.Tick -= seekTimerTick;
                seekTimer.Tick += seekTimerTick;
            }

            // Slider units are milliseconds, so a 2-minute video gives a maximum of 120000.
            // Reading NaturalDuration.TimeSpan requires a known duration, which is why this runs
            // after MediaOpened.
            timelineSlider.Maximum = mediaPlayer.NaturalDuration.TimeSpan.TotalMilliseconds;
            timelineSlider.Value = 0;
            // Leaves 100 px of the popup width for the other controls in the row.
            timelineSlider.Width = VideoPopup.Width-100;
        }

        private void PausePlayer()
        {
            if (mediaPlayer != null)
            {
                mediaPlayer.Pause();
            }

            if (seekTimer != null)
            {
                seekTimer.Stop();
            }

            _isPlaying = false;
        }

        private void StopPlayer()
        {
            if (mediaPlayer != null)
            {
                mediaPlayer.Stop();
            }

            if (seekTimer != null)
            {
                seekTimer.Stop();
            }

            _isPlaying = false;
        }

        private void SetElapsedTime()
        {
            // Both parts use minutes and seconds only, so 65000 ms shows as 01:05 and hours are
            // not shown.
            ElapsedTime = string.Format("{0} / {1}",
                                        TimeSpan.FromMilliseconds(timelineSlider.Value).ToString(@"mm\:ss"),
                                        mediaPlayer.NaturalDuration.TimeSpan.ToString(@"mm\:ss"));
        }

        private void PlayButtonOnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            // A null, indeterminate toggle state is ignored.
            var isChecked = PlayButton.IsChecked;
            if (isChecked == null)
            {
                return;
            }
            // Acts only when the toggle state and the actual play state disagree, so repeated
            // clicks cannot start or pause twice.
            if (!isChecked.Value && !_isPlaying)
            {
                StartPlayer();
                return;
            }

            if (isChecked.Value && _isPlaying)
            {
                PausePlayer();
            }
        }

        /// <summary>
        /// This runs both on user drags and when the timer moves the slider; only a drag seeks.
        /// Slider values are milliseconds, so 65000 seeks to 01:05.
        /// </summary>
        private void SeekToMediaPosition(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The cast drops fractional milliseconds before the TimeSpan is built.
            var i = (int)timelineSlider.Value;
            var time = new TimeSpan(0, 0, 0, 0, i);

            if(mediaPlayer != null && !_isTimerUpdatingSlider)
                 mediaPlayer.Position = time;

            SetElapsedTime();
        }

        private void seekTimerTick(object sender, EventArgs eventArgs)
        {
            if (mediaPlayer != null)
            {
                // The try/finally clears the flag even if the slider update throws, so later user
                // drags still seek.
                _isTimerUpdatingSlider = true;
                try
                {
                    timelineSlider.Value = mediaPlayer.Position.TotalMilliseconds;
                }
                finally
                {
                    _isTimerUpdatingSlider = false;
                }
            }

            SetElapsedTime();
        }

        private void MediaPlayer_OnMediaFailed(object sender, ExceptionRoutedEventArgs e)
        {
            // This exception type gets a user-facing message; every failure is logged and the busy
            // indicator is hidden.
            if (e.ErrorException is InvalidWmpVersionException)
            {
                MessageBox.Show(AppResources.Localized.Resources.MediaPlayerVersionError);
            }

            progressWaiting.Visibility = Visibility.Collapsed;

            LoggerFactory.Logger.LogError("MEDIA:Error while playing media - original source:" + e.OriginalSource);
            LoggerFactory.Logger.LogError("MEDIA:Error while playing media - exception:" + e.ErrorException);
            LoggerFactory.Logger.LogError("MEDIA:Error while playing media - url:" + (mediaPlayer.Source != null ? mediaPlayer.Source.ToString() : "null"));
            // Resets the toggle to its playing state, so the next opened video starts from a
            // consistent toggle.
            PlayButton.IsChecked = false;
        }

        private void MediaPlayer_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            // A second click within the system double-click time gives ClickCount 2 and toggles
            // full-window mode.
            if (e.ClickCount > 1)
            {
               MediaPlayer_OnDoubleTapped(null,null);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Copies the delegate to a local first so a handler removed between the null check and the
        /// call does not cause a null invocation.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}

/*
 * A window that plays video from a URI over the main window. Show checks connectivity, keeps the
 * window hidden, shows the caller's progress bar and sets the media source. MediaOpened then sizes
 * and centres the window, restarts playback from the beginning, and raises OnVideoOpened;
 * MediaFailed hides the progress bar and logs the error. A one-second DispatcherTimer moves the
 * timeline slider along with playback, while moving the slider by hand seeks the player, and
 * ElapsedTime supplies the bound "elapsed / total" text. Clean detaches the handlers and drops the
 * references to the owner and the progress bar.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using AppResources;
using Misc;
using Evvezo.TextBooks.UIDelegates;
using LoggerFactory = Misc.LoggerFactory;
using Localized = AppResources.Localized;

namespace Evvezo.TextBooks.Reader.VideoPlayer
{
    public sealed partial class VideoPlayerWindow : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// The progress bar belongs to the caller; this window only toggles its visibility, and
        /// Clean drops the reference.
        /// </summary>
        private ProgressBar _progressWaiting;
        private readonly DispatcherTimer _seekTimer;
        private string _elapsedTime;
        private bool _isPlaying;
        private bool _isPlayerFullScreen;
        /// <summary>
        /// The cast requires the running application to be an ApplicationShell; otherwise
        /// construction throws InvalidCastException.
        /// </summary>
        private readonly ApplicationShell _app = (ApplicationShell)Application.Current;

        public event VideoOpenedHandler OnVideoOpened;

        public VideoPlayerWindow(ProgressBar progressWaiting)
        {
            _progressWaiting = progressWaiting;
            InitializeComponent();
            Owner = _app.MainWindow;
            if (_seekTimer == null)
            {
                // The one-second tick drives the slider position and the elapsed-time text.
                _seekTimer = new DispatcherTimer { Interval = new TimeSpan(0, 0, 0, 1) };
                _seekTimer.Tick += SeekTimer_Tick;
            }
            // Removing before adding leaves exactly one subscription, even if the XAML already
            // wired this handler.
            PlayButton.Click -= PlayButton_Click;
            PlayButton.Click += PlayButton_Click;
            // The window is its own binding source, so XAML can bind to ElapsedTime.
            DataContext = this;
        }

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
        /// With no video dimensions, as for audio or media not yet opened, the window uses a 300x80
        /// strip. Otherwise it fits the natural size plus an 80-pixel control strip inside the main
        /// window minus 100 pixels. For example, a 1920x1080 video in a 1280x800 main window gives
        /// a 1180x700 window with a 1180x620 player. If an error occurs, it is logged and the
        /// previous size stays. The window is then centred on the primary screen.
        /// </summary>
        public void ResetPlayerPositionToCenter()
        {
            Topmost = false;
            WindowState = WindowState.Normal;
            
            if (MediaPlayer.NaturalVideoHeight == 0 &&
                MediaPlayer.NaturalVideoWidth == 0)
            {
                Width = 300;
                Height = 80;
            }
            else
            {
                try
                {
                    var w = _app.MainWindow;

                    var maxWidth = w.ActualWidth - 100;
                    var maxHeight = w.ActualHeight - 100;

                    Width = Math.Min(MediaPlayer.NaturalVideoWidth, maxWidth);
                    Height = Math.Min(MediaPlayer.NaturalVideoHeight + 80, maxHeight);
                    MediaPlayer.Width = Width;
                    MediaPlayer.Height = Height - 80;
                }
                catch (Exception e)
                {
                    LoggerFactory.Logger.LogError(string.Format("Error while trying to recompute html links window position:{0}", e));
                }
            }
            Left = (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width - Width)/2;
            Top = (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height - Height)/2;
            UpdateLayout();
        }

        public void Show(Uri uri)
        {
            // Without a connection, a toast is shown and nothing else changes.
            if (!_app.InternetConnectionAvailable)
            {
                ToastHelper.DisplayTextToastWithHeaderAndBody(Localized.Strings.ErrorTitle_InternetRequired, Localized.Strings.ErrorMessage_InternetRequired);
                return;
            }
            // The window stays hidden until MediaOpened makes it visible, so the user sees only
            // the progress bar while the media loads.
            Visibility = Visibility.Hidden;
            _progressWaiting.Visibility = Visibility.Visible;
            MediaPlayer.Source = uri;
        }

        private void MediaPlayer_OnDoubleTapped(object sender, RoutedEventArgs e)
        {
            ToggleFullScreen();
        }

        /// <summary>
        /// On failure, the window stays hidden (Show hid it), the progress bar is cleared and the
        /// play toggle is reset; a version error also shows a message box.
        /// </summary>
        private void MediaPlayer_OnMediaFailed(object sender, ExceptionRoutedEventArgs e)
        {
            if (e.ErrorException is InvalidWmpVersionException)
            {
                MessageBox.Show(AppResources.Localized.Resources.MediaPlayerVersionError);
            }
            _progressWaiting.Visibility = Visibility.Hidden;
            LoggerFactory.Logger.LogError("MEDIA:Error while playing media - original source:"+e.OriginalSource);
            LoggerFactory.Logger.LogError("MEDIA:Error while playing media - exception:"+e.ErrorException);
            LoggerFactory.Logger.LogError("MEDIA:Error while playing media - url:" +MediaPlayer.Source);
            PlayButton.IsChecked = false;
        }

        /// <summary>
        /// The order matters. The window is sized before it becomes visible, Stop rewinds the
        /// media, InitPlayerControls sets the slider range from the now-known duration, and only
        /// then does playback start.
        /// </summary>
        private void MediaPlayer_OnMediaOpened(object sender, RoutedEventArgs e)
        {
            ResetPlayerPositionToCenter();
            PlayButton.IsChecked = false;
            _progressWaiting.Visibility = Visibility.Hidden;
            Visibility = Visibility.Visible;
            StopPlayer();
            InitPlayerControls();
            StartPlayer();
            // The handler is copied to a local so a subscriber that leaves between the check and
            // the call cannot cause a null invocation.
            var handler = OnVideoOpened;
            if (handler != null)
            {
                handler();
            }
        }

        private void MediaPlayer_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            // A double click or more toggles full screen; the handler ignores its null arguments.
            if (e.ClickCount > 1)
            {
                MediaPlayer_OnDoubleTapped(null, null);
            }
        }

        /// <summary>
        /// Click has already flipped IsChecked, so checked means paused. Clicking while playing
        /// checks the button and pauses; clicking again unchecks it and resumes. Combinations where
        /// the toggle and the player state disagree do nothing, and an indeterminate (null) state
        /// is ignored.
        /// </summary>
        private void PlayButton_Click(object sender, RoutedEventArgs routedEventArgs)
        {
            if (PlayButton.IsChecked == null)
            {
                return;
            }
            bool isPlayButtonChecked = (bool) PlayButton.IsChecked;
            if ( !isPlayButtonChecked && !_isPlaying )
            {
                StartPlayer ();
            }
            else if (isPlayButtonChecked && _isPlaying )
            {
                PausePlayer ();
            }
        }

        private void SeekTimer_Tick(object sender, EventArgs eventArgs)
        {
            // The slider's ValueChanged handler is detached while the slider follows the player,
            // so the position is not written back to the player.
            TimelineSlider.ValueChanged -= TimelineSlider_ValueChanged;
            // Slider values are milliseconds, matching the Maximum set in InitPlayerControls.
            if(MediaPlayer != null) TimelineSlider.Value = MediaPlayer.Position.TotalMilliseconds;
            TimelineSlider.ValueChanged += TimelineSlider_ValueChanged;
            SetElapsedTime();
        }

        /// <summary>
        /// Seeks to the slider value in milliseconds; for example, 65000 moves the player to 1:05.
        /// </summary>
        private void TimelineSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            int ms = (int) TimelineSlider.Value;
            var ts = new TimeSpan(0, 0, 0, 0, ms);
            if(MediaPlayer != null) MediaPlayer.Position = ts;
            SetElapsedTime();
        }

        /// <summary>
        /// Detaches the tick handler and clears Owner, so the main window no longer holds this
        /// window as an owned window.
        /// </summary>
        private void VideoPlayerPopup_OnClosed(object sender, EventArgs e)
        {
            _progressWaiting.Visibility = Visibility.Hidden;
            _seekTimer.Tick -= SeekTimer_Tick;
            Owner = null;
        }

        private void VideoPlayerWindow_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Hiding the window stops playback and clears Source, so a later Show loads the media
            // again from the start.
            if (!(bool)e.NewValue)
            {
                MediaPlayer.Stop();
                MediaPlayer.Source = null;
            }
        }

        private void VideoPlayerWindow_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Escape only leaves full screen; it does not close the window.
            if ((e.Key == Key.Escape) && _isPlayerFullScreen)
            {
                ResetPlayerPositionToCenter();
                _isPlayerFullScreen = false;
            }
        }

        private void InitPlayerControls()
        {
            if (_seekTimer != null)
            {
                // Re-attaching here restores the tick handler after VideoPlayerPopup_OnClosed has
                // removed it, and the remove-then-add keeps it to one subscription.
                _seekTimer.Tick -= SeekTimer_Tick;
                _seekTimer.Tick += SeekTimer_Tick;
            }
            TimelineSlider.Maximum = MediaPlayer.NaturalDuration.TimeSpan.TotalMilliseconds;
            TimelineSlider.Value = 0;
        }

        private void PausePlayer()
        {
            if(MediaPlayer != null) MediaPlayer.Pause();
            if(_seekTimer != null) _seekTimer.Stop();
            _isPlaying = false;
        }

        /// <summary>
        /// Formats "elapsed / total" as mm:ss, so hours are dropped: 1:02:03 shows as "02:03".
        /// Nothing is updated while the duration is still unknown.
        /// </summary>
        private void SetElapsedTime()
        {
            Duration nd = MediaPlayer.NaturalDuration;
            if(nd.HasTimeSpan)
            {
                ElapsedTime = String.Format("{0} / {1}",
                    TimeSpan.FromMilliseconds(TimelineSlider.Value).ToString("mm\\:ss"),
                    MediaPlayer.NaturalDuration.TimeSpan.ToString("mm\\:ss"));
            }
        }

        private void StartPlayer()
        {
            // The text is set before playback starts, so it shows at once instead of waiting for
            // the first tick.
            SetElapsedTime();
            if(MediaPlayer != null) MediaPlayer.Play();
            if(_seekTimer != null) _seekTimer.Start();
            _isPlaying = true;
        }

        private void StopPlayer()
        {
            if(MediaPlayer != null) MediaPlayer.Stop();
            if(_seekTimer != null) _seekTimer.Stop();
            _isPlaying = false;
        }
	
	    /// <summary>
	    /// Entering full screen sizes the player to the main window less the 80-pixel control
	    /// strip, then maximises the window and keeps it on top. Leaving goes through
	    /// ResetPlayerPositionToCenter, which restores the normal state and the fitted size. The
	    /// flag flips only after either branch has run.
	    /// </summary>
	    private void ToggleFullScreen()
	    {
	        if (!_isPlayerFullScreen)
	        {
	            MediaPlayer.Height = Application.Current.MainWindow.ActualHeight - 80;
	            MediaPlayer.Width = Application.Current.MainWindow.ActualWidth;
	            Topmost = true;
	            WindowState = WindowState.Maximized;
	            Width = 800;
	        } else
	        {
                ResetPlayerPositionToCenter();
	        }
	        _isPlayerFullScreen = !_isPlayerFullScreen;
	    }

        #region INotifyPropertyChanged

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            var ev = PropertyChanged;
            if (ev != null)
            {
                ev(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        /// <summary>
        /// Stops the timer and detaches every handler this class uses, releasing the window's links
        /// to the main window, the progress bar and the player events.
        /// </summary>
        public void Clean()
        {
            Owner = null;
            _progressWaiting = null;
            if (_seekTimer != null)
            {
                _seekTimer.Tick -= SeekTimer_Tick;
                _seekTimer.Stop();
            }

            PlayButton.Click -= PlayButton_Click;
            IsVisibleChanged -= VideoPlayerWindow_OnIsVisibleChanged;
            PreviewKeyDown -= VideoPlayerWindow_OnPreviewKeyDown;
            Closed -= VideoPlayerPopup_OnClosed;
            MouseDown -= MediaPlayer_OnMouseDown;
            MediaPlayer.MediaOpened -= MediaPlayer_OnMediaOpened;
            MediaPlayer.MediaFailed -= MediaPlayer_OnMediaFailed;
            TimelineSlider.ValueChanged -= TimelineSlider_ValueChanged;
        }
    }
}

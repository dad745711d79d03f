/*
 * Runs a backup every 30 minutes through one shared instance. Start creates the DispatcherTimer
 * once and starts it, each tick calls BackupTask.Instance.Run, and Stop pauses the timer so that a
 * later Start resumes it.
 */
using System;
using System.Windows.Threading;
using BackUpAndRestore;

namespace Evvezo.TextBooks
{
    public class BackupService
    {
        public static readonly BackupService Instance = new BackupService();
        private DispatcherTimer _dispatcherTimer;

        private BackupService()
        {
        }

        public void Start()
        {
            // Creating the timer only once stops repeated Start calls from attaching a second Tick
            // handler.
            if (_dispatcherTimer == null)
            {
                _dispatcherTimer = new DispatcherTimer();
                _dispatcherTimer.Interval = new TimeSpan(0, 30, 0);
                _dispatcherTimer.Tick += _dispatcherTimer_Tick;
            }
            _dispatcherTimer.Start();
        }
        public void Stop()
        {
            if ( _dispatcherTimer != null)
            {
                _dispatcherTimer.Stop();
            }
        }

        private void _dispatcherTimer_Tick(object sender, object e)
        {
            BackupTask.Instance.Run();
        }
    }
}

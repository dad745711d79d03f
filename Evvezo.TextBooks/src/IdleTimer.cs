/*
 * Reports a user as idle after two minutes without a reset. The shared instance's DispatcherTimer
 * fires, logs, pushes an idle session to analytics and then stops itself, so callers use
 * ResetTimer on user activity to restart the two-minute count.
 */
using System;
using System.Windows.Threading;
using Evvezo.Analytics;
using Misc;

namespace Evvezo.TextBooks
{
    public class IdleTimer
    {
        public static readonly IdleTimer Instance = new IdleTimer();
        private DispatcherTimer _idleTimer;

        private IdleTimer()
        {
        }

        public void StartTimer()
        {
            if (_idleTimer == null)
            {
                _idleTimer = new DispatcherTimer();
                _idleTimer.Interval = new TimeSpan(0, 2, 0);
                _idleTimer.Tick += idleTimer_Tick;
            }
            _idleTimer.Start();
        }

        private async void idleTimer_Tick(object sender, object e)
        {
            LoggerFactory.Logger.LogInfo("Idle Timer triggerd");
            LoggerFactory.Logger.LogInfo("User has been inactive for 2 minutes");
            AnalyticsLogger.PushIdleSession();
            // Stopping here makes the idle event fire once for each idle period rather than every
            // two minutes.
            _idleTimer.Stop();
        }

        public void StopTimer()
        {
            if (_idleTimer != null)
            {
                _idleTimer.Stop();
            }
        }

        public void ResetTimer()
        {
            if (_idleTimer != null)
            {
                // Stop followed by Start restarts the interval from zero.
                _idleTimer.Stop();
                _idleTimer.Start();
            }
            else
            {
                StartTimer();
            }
        }
    }
}

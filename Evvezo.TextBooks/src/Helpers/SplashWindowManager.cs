/*
 * Shows, updates and closes a single splash window and tracks its visibility in a flag. Showing
 * reuses the window or creates one, and closing queues the close on the window's dispatcher and
 * then forgets the window. Status updates run synchronously on the dispatcher and are skipped once
 * the window is gone or hidden.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using Misc;


namespace Evvezo.TextBooks.Helpers
{
    public class SplashWindowManager
    {
        public static readonly SplashWindowManager Instance = new SplashWindowManager();

        private SplashWindow splashWindow;
        /// <summary>
        /// Set only by Show and Close, not by the window's own state; IsSplashWindowVisible reports
        /// it.
        /// </summary>
        private bool spashWindowVisible;

        public void ShowSplashWindow()
        {
            spashWindowVisible = true;

            if (splashWindow == null)
            {
                splashWindow = new SplashWindow();
            }

            splashWindow.Show();
        }

        public void CloseSplashWindow()
        {
            if (splashWindow == null)
            {
                spashWindowVisible = false;
                return;
            }

            if (splashWindow != null)
            {
                // The delegate binds to the current window now, so clearing the field next does
                // not affect the queued Close, which runs later on the window's thread.
                splashWindow.Dispatcher.BeginInvoke(new Action(splashWindow.Close), DispatcherPriority.Normal);
            }

            splashWindow = null;
            spashWindowVisible = false;
        }


        public void UpdateSplashWindowStatusText(string text)
        {
            // SplashWindow may already be null after CloseSplashWindow.
            if (splashWindow == null || splashWindow.Dispatcher == null) return;

            try
            {
                // Invoke at Send priority blocks the caller until the text is set on the window's
                // thread, and any exception is logged at info level and not rethrown.
                if (splashWindow != null && spashWindowVisible)
                    splashWindow.Dispatcher.Invoke(DispatcherPriority.Send, (Action)(() => splashWindow.StatusText = text));
            }
            catch (Exception ex)
            {
                LoggerFactory.Logger.LogInfo("Splash Window Manager exception: " + ex);
            }
        }

        public bool IsSplashWindowVisible()
        {
            return spashWindowVisible;
        }
    }
}

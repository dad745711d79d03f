/*
 * Hands out one shared wrapper whose timer method runs an action after a delay in the background.
 */
using System;
using System.Threading.Tasks;

namespace Misc
{
    public class WindowsAPIWrapperFactory
    {
        private static readonly IWindowsAPIWrapper StorageWrapper = new Windows7APIWrapper();
        public static IWindowsAPIWrapper GetWrapper()
        {
            return StorageWrapper;
        }
    }

    class Windows7APIWrapper : IWindowsAPIWrapper
    {
        public void RunActionOnTimer(Action actionToDelay, TimeSpan delayTime)
        {
            #pragma warning disable CS4014
            // Not awaited, so the call returns at once and the action runs later on a thread-pool
            // thread.
            Task.Run(async () =>
            {
				await Task.Delay(delayTime); 
				actionToDelay();
            });
            #pragma warning restore CS4014
        }
    }
}

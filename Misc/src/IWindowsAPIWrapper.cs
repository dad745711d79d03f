/*
 * Declares running an action after a delay given as a TimeSpan.
 */
using System;

namespace Misc
{
    public interface IWindowsAPIWrapper
    {
        void RunActionOnTimer(Action actionToDelay, TimeSpan delayTime);
    }
}

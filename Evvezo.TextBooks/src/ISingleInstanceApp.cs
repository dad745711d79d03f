using System.Collections.Generic;

namespace Evvezo.TextBooks
{
    /// <summary>
    /// An application that a second instance hands its command line to.
    /// </summary>
    public interface ISingleInstanceApp
    {
        bool SignalExternalCommandLineArgs(IList<string> args);
    }
}

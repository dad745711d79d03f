/*
 * Declares leveled logging calls, plus MessagesQueue, a TPL Dataflow BufferBlock of strings that
 * consumers can receive from.
 */
using System.Threading.Tasks.Dataflow;

namespace Misc
{
    public interface ILogger
    {
        void LogError(System.Exception ex);
        void LogError(string message);
        void LogWarning(string message);
        void LogInfo(string message);
        void LogDebug(string message);
        BufferBlock<string> MessagesQueue { get; }
    }
}

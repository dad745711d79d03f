/*
 * Logger turns each error, warning and info call into a timestamped, level-tagged line and posts
 * it to a buffer that a consumer drains through MessagesQueue; LogDebug posts nothing.
 * ConsoleLogWriter's methods finish at once, returning completed tasks.
 */
using System;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;

namespace Misc
{
    internal class Logger : ILogger
    {
        public BufferBlock<string> MessagesQueue
        {
            get { return _messagesQueue; }
        }
        protected enum LogLevel
        {
            Debug,
            Info,
            Warning,
            Error
        };

        protected class LogToken
        {
            public LogToken(LogLevel level, string message)
            {
                Level = level;
                Message = message;
            }

            public LogLevel Level { get; private set; }
            public string Message { get; private set; }
        };

        /// <summary>
        /// Created with default options, so it has no capacity bound and Post does not wait for
        /// room.
        /// </summary>
        private readonly BufferBlock<string> _messagesQueue = new BufferBlock<string>();

        public void LogError(Exception ex)
        {
            // Message and stack trace share one entry; a null ex throws here before anything is
            // queued.
            _messagesQueue.Post(GetFormattedMessage(LogLevel.Error, ex.Message + " Stacktrace: " + ex.StackTrace));
        }

        public void LogError(string message)
        {
            _messagesQueue.Post(GetFormattedMessage(LogLevel.Error, message));
        }

        public void LogWarning(string message)
        {
            _messagesQueue.Post(GetFormattedMessage(LogLevel.Warning, message));
        }

        public void LogInfo(string message)
        {
            _messagesQueue.Post(GetFormattedMessage(LogLevel.Info, message));
        }

        public void LogDebug(string message)
        {
        }

        private string GetFormattedMessage(LogLevel logLevel, string message)
        {
            // Uses local time, and in this format the / takes the current culture's date
            // separator; level Warning with "disk low" gives the timestamp, a space, "Warning:
            // disk low" and a newline.
            return DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss") + " " + logLevel.ToString() + ": " + message + Environment.NewLine;
        }
    }

    public class ConsoleLogWriter : ILogWriter
    {
        public Task Initialize()
        {
            // Hands back a task that is already complete, so awaiting Initialize returns at once.
            TaskCompletionSource<bool> ts = new TaskCompletionSource<bool>();            
            ts.TrySetResult(true);
            return ts.Task;
        }

        public Task WriteLogs(params string[] messages)
        {
            foreach (string message in messages)
            {
            }

            return Task.FromResult(true);
        }

        /// <summary>
        /// Starts as an empty delegate so invoking it needs no null check.
        /// </summary>
        private Action _onLogsRotatedEvent = delegate () { };

        public event Action OnLogsRotated
        {
            add { _onLogsRotatedEvent += value; }
            remove { _onLogsRotatedEvent -= value; }
        }

        public void Close()
        {
        }
    }
}

/*
 * Builds, once in the static constructor, one AnalyticsManager and a LogConsumer that receives the
 * manager's message queue and a list of log writers. The list always holds a file writer, plus
 * LogReader when the window setting allows. File rotations are forwarded to OnLogsRotated, and
 * callers start or stop the consumer explicitly.
 */
namespace Evvezo.Analytics
{
    using Misc;

    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public static class AnalyticsLoggerFactory
    {
        private static readonly AnalyticsManager _logger;

        private static readonly LogConsumer _logConsumer;

        /// <summary>
        /// Starts as a no-op so the forwarded rotation callback can invoke it before anyone assigns
        /// a handler.
        /// </summary>
        public static Action OnLogsRotated = () => { };

        /// <summary>
        /// Gets a logger with a PassThroughLogger LogWriter.
        /// Used for logging showed by the LogWindow.
        /// </summary>
        public static PassThroughLogger LogReader;

        static AnalyticsLoggerFactory()
        {
            _logger = new AnalyticsManager();
            // LogReader must be created before CreateLoggerWriters runs, because that method may
            // add it to the writer list.
            LogReader = new PassThroughLogger();
            var writers = CreateLoggerWriters();
            _logConsumer = new LogConsumer(_logger.MessagesQueue, writers);
        }

        private static List<ILogWriter> CreateLoggerWriters()
        {
            var logWriters = new List<ILogWriter>();

            ILogWriter fileLogger = new FileLogger(new AnalyticsLogFileFileProperties());
            // The lambda reads OnLogsRotated at each rotation, so a handler assigned later still
            // runs.
            fileLogger.OnLogsRotated += () => OnLogsRotated.Invoke();
            logWriters.Add(fileLogger);

            // A missing, non-string or whitespace-only value leaves only the file writer.
            if (!string.IsNullOrWhiteSpace(
                    CommonSettings.Instance.GetAppDataSettingsValue("LogWindowEnabled") as string))
            {
                logWriters.Add(LogReader);
            }

            return logWriters;
        }

        public static AnalyticsManager Logger
        {
            get
            {
                return _logger;
            }
        }

        /// <summary>
        /// Stops running LogConsumer and waits until it's succesfully stopped.
        /// </summary>
        public static async Task StopConsumer()
        {
            await _logConsumer.Close();
        }

        /// <summary>
        /// Starts LogConsumer running if it wasn't started before.
        /// </summary>
        public static async Task StartConsumer()
        {
            await _logConsumer.StartConsumerIfNeeded();
        }
    }
}

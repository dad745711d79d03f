/*
 * Builds one Logger and one LogConsumer that reads the logger's message queue and writes to a
 * single file writer, and exposes static calls to start and stop that consumer. Rotation events of
 * the file writer are forwarded to the public OnLogsRotated action.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Misc
{
    public static class LoggerFactory
    {
        private static ILogger _logger;
        private static LogConsumer _logConsumer;
        public static Action OnLogsRotated;

        static LoggerFactory()
        {
            OnLogsRotated = () => { };
            _logger = new Logger();

            var writers = CreatreLoggerWriters();
            _logConsumer = new LogConsumer(_logger.MessagesQueue, writers);
        }

        private static List<ILogWriter> CreatreLoggerWriters()
        {
            var writers = new List<ILogWriter>();

            ILogWriter fileLogger = new FileLogger(new LogFileFileProperties());
            // The lambda reads OnLogsRotated when the event is raised, so a handler assigned to
            // the field later is still called.
            fileLogger.OnLogsRotated += () => OnLogsRotated.Invoke();

            writers.Add(fileLogger);

            return writers;
        }

        public static ILogger Logger => _logger;

        public static async Task StopConsumer()
        {
            await _logConsumer.Close();
        }

        public static async Task StartConsumer()
        {
            await _logConsumer.StartConsumerIfNeeded();
        }
    }
}

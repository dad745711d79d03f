/*
 * Drains a shared queue of log messages on a background task and passes each message to every
 * writer in list order. StartConsumerIfNeeded starts the loop and returns once all writers have
 * initialized. Close sets a stop flag and wakes the loop. The task it returns completes after the
 * loop has written what is left in the queue and closed the writers. A start replaces both
 * completion sources, so the consumer can run again after closing.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;

namespace Misc
{
    public class LogConsumer
    {
        private readonly List<ILogWriter> _writers = new List<ILogWriter>();
        private readonly BufferBlock<string> _messagesQueue;
        private TaskCompletionSource<int> _completionSource;
        private TaskCompletionSource<bool> _initializationDone;
        private bool _shouldClose;

        public LogConsumer(BufferBlock<string> messagesQueue, List<ILogWriter> writers)
        {
            _messagesQueue = messagesQueue;
            _completionSource = new TaskCompletionSource<int>();
            _initializationDone = new TaskCompletionSource<bool>();

            _writers = writers;
        }

        public Task Close()
        {
            _shouldClose = true;
            // The posted message releases a ReceiveAsync the loop may be waiting on, so it
            // rechecks the flag; the writers receive it like any other message.
            _messagesQueue.Post("");
            return _completionSource.Task;
        }

        private async Task WriteLogsAsync()
        {
            await Task.Run(async () =>
            {
                try
                {
                    foreach (var writer in _writers)
                    {
                        await writer.Initialize();
                    }
                    // Reached only after every writer has initialized in turn; this is what lets
                    // StartConsumerIfNeeded return.
                    _initializationDone.SetResult(true);

                    while (!_shouldClose)
                    {
                        var message = await _messagesQueue.ReceiveAsync();

                        foreach (var writer in _writers)
                        {
                            // One failed write loses only that message for that writer; the loop
                            // goes on with the next one.
                            try
                            {
                                await writer.WriteLogs(message);
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }

                    if (_shouldClose)
                    {
                        // Count is checked before each receive, so this empties the queue without
                        // waiting on an empty one.
                        while (_messagesQueue.Count > 0)
                        {
                            var message = await _messagesQueue.ReceiveAsync();

                            foreach (var writer in _writers)
                            {
                                try
                                {
                                    await writer.WriteLogs(message);
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }

                        foreach (var writer in _writers)
                        {
                            writer.Close();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A writer that fails to initialize ends the start with its error instead of
                    // leaving it waiting.
                    _initializationDone.TrySetException(ex);
                }

                // Reached after a normal close and also after an initialization failure, so the
                // task from Close completes in both cases.
                this._completionSource.SetResult(0);
            });
        }

        public async Task StartConsumerIfNeeded()
        {
            // Fresh sources for each start, so a consumer that was closed can be started again.
            _completionSource = new TaskCompletionSource<int>();
            _initializationDone = new TaskCompletionSource<bool>();
            _shouldClose = false;

            WriteLogsAsync();
            await _initializationDone.Task;
        }
    }
}

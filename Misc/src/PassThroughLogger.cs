/*
 * A writer that queues each message in memory, so ReadLog returns them one at a time in the order
 * written and waits when none is queued. Initialize finishes at once and Close does nothing.
 */
using System;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;

namespace Misc
{
    public class PassThroughLogger : ILogWriter
    {
        private readonly BufferBlock<string> _messagesQueue = new BufferBlock<string>();

        public async Task Initialize()
        {
            await Task.FromResult(true);
        }

        public async Task WriteLogs(params string[] messages)
        {
            foreach (var message in messages)
            {
                await _messagesQueue.SendAsync(message);
            }
        }

        public async Task<string> ReadLog()
        {
            return await _messagesQueue.ReceiveAsync();
        }

        public event Action OnLogsRotated = () => { };

        public void Close()
        {
        }
    }
}

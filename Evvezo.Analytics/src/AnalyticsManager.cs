using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;

namespace Evvezo.Analytics
{
    /// <summary>
    /// Keeps the open analytics sessions as a stack and posts one JSON object per line to
    /// MessagesQueue, which the analytics LogConsumer writes to the analytics log.
    /// </summary>
    public class AnalyticsManager
    {
        private readonly BufferBlock<string> _messagesQueue = new BufferBlock<string>();
        private readonly List<AnalyticsItemSession> _sessions = new List<AnalyticsItemSession>();

        public BufferBlock<string> MessagesQueue
        {
            get { return _messagesQueue; }
        }

        /// <summary>
        /// Opens a session on top of the stack and writes its open record.
        /// </summary>
        public async Task Push(AnalyticsItemSession session)
        {
            lock (_sessions)
            {
                _sessions.Add(session);
            }
            await _messagesQueue.SendAsync("{" + session.Serialize + "}");
        }

        /// <summary>
        /// Closes the newest open session of that type, and the sessions opened after it, newest
        /// first, writing a close record for each. Nothing happens when no such session is open.
        /// </summary>
        public async Task Pop(AnalyticsDefs.SESSION_TYPE sessionType)
        {
            var closed = new List<string>();
            lock (_sessions)
            {
                int index = _sessions.FindLastIndex(s => s.SessionType == sessionType);
                for (int i = _sessions.Count - 1; index >= 0 && i >= index; i--)
                {
                    closed.Add("{" + _sessions[i].SerializeSessionEnd + "}");
                    _sessions.RemoveAt(i);
                }
            }
            foreach (var message in closed)
            {
                await _messagesQueue.SendAsync(message);
            }
        }

        /// <summary>
        /// Writes the item with the type and id of every open session, outermost first.
        /// </summary>
        public async Task Log(AnalyticsItem item)
        {
            string sessionsInfo;
            lock (_sessions)
            {
                sessionsInfo = string.Concat(_sessions.Select(s => s.SerializeSessionInfo));
            }
            await _messagesQueue.SendAsync("{" + item.Serialize + sessionsInfo + "}");
        }

        /// <summary>
        /// Posts the text as it is, e.g. FileLogger.ForceRotateLogs.
        /// </summary>
        public async Task Log(string message)
        {
            await _messagesQueue.SendAsync(message);
        }

        /// <summary>
        /// The open records of the sessions still on the stack, one per line, outermost first.
        /// </summary>
        public string GiveMeEveryThingOnStackWithOutPop()
        {
            lock (_sessions)
            {
                return string.Join("\n", _sessions.Select(s => "{" + s.Serialize + "}"));
            }
        }
    }
}

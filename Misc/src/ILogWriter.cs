/*
 * Declares a log sink that writes lines, reports rotation and closes.
 */
using System;
using System.Threading.Tasks;

namespace Misc
{
    public interface ILogWriter
    {
        Task Initialize();
        Task WriteLogs(params string[] messages);
        event Action OnLogsRotated;
        void Close();
    }
}

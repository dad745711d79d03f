using System.Threading.Tasks;

namespace Misc
{
    /// <summary>
    /// Where a FileLogger writes and when it rotates. The rotated file is copied to Upload\Logs
    /// under LogName, so each logger needs its own name, ending in ".log" for the logs backup.
    /// </summary>
    public abstract class AbstractLogFileProperties
    {
        public abstract Task<string> LogFolderPath();

        public abstract string LogName { get; }

        /// <summary>
        /// Size in bytes above which the file is rotated.
        /// </summary>
        public abstract long MaxSize { get; }

        /// <summary>
        /// Runs after the rotated file was moved away and before the new file is opened.
        /// </summary>
        public virtual void PostRotateAction()
        {
        }
    }

    public class LogFileFileProperties : AbstractLogFileProperties
    {
        public override async Task<string> LogFolderPath()
        {
            var folder = await WorkingFolders.Instance.LogsFolder();
            return folder.FullName;
        }

        public override string LogName
        {
            get { return "Diagnostics.log"; }
        }

        public override long MaxSize
        {
            get { return 1024 * 1024; }
        }
    }
}

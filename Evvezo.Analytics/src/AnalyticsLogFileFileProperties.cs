using System.Threading.Tasks;
using Misc;

namespace Evvezo.Analytics
{
    /// <summary>
    /// The analytics log lives in the Analytics folder and rotates, like the diagnostics log, into
    /// Upload\Logs, from where the logs backup uploads it.
    /// </summary>
    public class AnalyticsLogFileFileProperties : AbstractLogFileProperties
    {
        public override async Task<string> LogFolderPath()
        {
            var folder = await WorkingFolders.Instance.AnalyticsLogsFolder();
            return folder.FullName;
        }

        public override string LogName
        {
            get { return "Analytics.log"; }
        }

        public override long MaxSize
        {
            get { return 512 * 1024; }
        }
    }
}

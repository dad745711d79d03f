/*
 * Downloads an update archive into a new random folder under the system temp path, unzips it
 * there, starts EvvezoUpdater.exe from that folder with the running assembly's directory as its
 * argument, and then shuts down the WPF application. The unzip, launch and shutdown run in the
 * downloader's EndDownload handler. Errors in the download and in the handler are logged, not
 * rethrown.
 */
using System;
using System.IO;
using System.Threading;
using System.Diagnostics;

using Evvezo.ContentDelivery.Download;
using Misc;

namespace Evvezo.TextBooks.Update
{
    public class EvvezoUpdater
    {
        /// <summary>
        /// Being async void, callers cannot await this method or see its outcome, and failures show
        /// up only in the log.
        /// </summary>
        public async void Update(string url)
        {
            try
            {
                var tmpDirName = Path.GetRandomFileName();
                var tmpDir = Path.Combine(Path.GetTempPath(), tmpDirName);
                Directory.CreateDirectory(tmpDir);
                var httpDownload = new HttpDownloader()
                {
                    DownloadFileName = Path.Combine(tmpDir, "EvvezoUpdater.zip")
                };
                // The handler is attached before the download starts, so it cannot miss the event.
                httpDownload.EndDownload += (sender, args) =>
                {
                    try
                    {
                        var archive = new Archive();
                        if (!archive.UnzipToFolder(
                            httpDownload.DownloadFileName,
                            tmpDir))
                        {
                            // A failed unzip stops here with nothing logged, so no updater is
                            // started and the application keeps running.
                            return;
                        }
                        // CodeBase is a file URI, so its directory part goes through Uri.LocalPath
                        // to give the updater a plain file-system path.
                        var currentPath = System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase;
                        var path = Path.GetDirectoryName(currentPath);
                        var exePath = new Uri(path).LocalPath;
                        startProcess(
                            tmpDir,
                            exePath);
                        // Shutdown comes after the updater process is started, so the updater is
                        // already running while this application exits.
                        System.Windows.Application.Current.Shutdown();
                    }
                    catch (Exception e)
                    {
                        LoggerFactory.Logger.LogError("Failed to update current version because of " + e);
                    }
                };

                await httpDownload.DownloadFromURL(url, "EvvezoUpdater.zip", new CancellationToken(false));
            }
            catch (Exception e)
            {
                LoggerFactory.Logger.LogError("Failed to update current version because of " + e);
            }
        }

        private void startProcess(string tmpDir, string exePath)
        {
            ProcessStartInfo proc = new ProcessStartInfo();
            proc.CreateNoWindow = true;
            proc.UseShellExecute = true;
            proc.WorkingDirectory = tmpDir;
            proc.FileName = "EvvezoUpdater.exe";
            proc.WindowStyle = ProcessWindowStyle.Hidden;
            // The path is quoted so that a directory containing spaces reaches the updater as one
            // argument.
            proc.Arguments = "\"" + exePath + "\"";
            Process.Start(proc);
        }
    }
}

// vim: set expandtab tabstop=2 shiftwidth=2 autoindent smartindent:
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Evvezo.ContentDelivery.ToDo;
using Misc;

namespace BackUpAndRestore {
  public class LogBackupStrategy : BackupStrategy {

    public LogBackupStrategy(DirectoryInfo backupFolder,
        CancellationToken cancellationToken) : base(backupFolder, cancellationToken) {
    }

    /// <summary>
    /// Proceeds only when the device name and log credentials are all non-empty. It then handles
    /// each file directly in the backup folder, not in subfolders. Cancellation is checked between
    /// steps, and breaking ends the whole loop, so the remaining files wait for a later run.
    /// </summary>
    protected async override Task DoInternal() {
      if (string.IsNullOrEmpty(DeviceUtils.DeviceName) ||
          string.IsNullOrEmpty(DeviceUtils.LogUsername) ||
          string.IsNullOrEmpty(DeviceUtils.LogPassword)) {
        LoggerFactory.Logger.LogWarning("Log backup cannot be performed since device name, backup user or password are empty");
        return;
      }

      var backupRootFolder = this.BackupFolder;
      var foundFiles = backupRootFolder.GetFiles();
      foreach (var foundFile in foundFiles) {
        if (CancellationToken.IsCancellationRequested) {
          //exit (cancel) signal
          break;
        }
        if (!isValidLogFile(foundFile))
          continue;
        // Only ".log" names get this far, so "app.log" becomes "app.log.gz" beside the original.
        string ext = foundFile.Name.EndsWith(".log") ? ".gz" : ".log.gz";
        FileInfo outzipFile = null;
        string outZipFileName = foundFile.Name + ext;
        try {
          outzipFile = new FileInfo(Path.Combine(backupRootFolder.FullName, outZipFileName));
          if (CancellationToken.IsCancellationRequested) {
            //exit (cancel) signal
            break;
          }
          // Any earlier archive with the same name is removed so compression writes a fresh one.
          if (outzipFile.Exists)
            outzipFile.Delete();
        } catch (Exception ex) {
          // If the archive path can't be prepared, this log is skipped and stays in place.
          LoggerFactory.Logger.LogError(ex.Message);
          continue;
        }

        Archive compressor = new Archive();
        compressor.GZipFileBlocking(backupRootFolder, foundFile, outZipFileName);

        if (CancellationToken.IsCancellationRequested) {
          //exit (cancel) signal
          break;
        }
        try {
          // The original log is deleted only after the upload reports success. On failure it stays
          // for a later run, and the block below still removes the archive.
          if (await SendToCloud(outzipFile, outZipFileName)) {
            //remove archive file
            if (CancellationToken.IsCancellationRequested) {
              //exit (cancel) signal
              break;
            }
            if (foundFile.Exists)
              foundFile.Delete();
            if (CancellationToken.IsCancellationRequested) {
              //exit (cancel) signal
              break;
            }
            //remove compressed
            if (outzipFile.Exists)
              outzipFile.Delete();
          }
        } catch (Exception ex) {
          LoggerFactory.Logger.LogError(ex.Message);
          continue;
        }
        try {
          // A new FileInfo is created because the earlier instance may hold stale existence state
          // after compression and the deletes above.
          outzipFile = new FileInfo(Path.Combine(backupRootFolder.FullName, outZipFileName));
          if (CancellationToken.IsCancellationRequested) {
            //exit (cancel) signal
            break;
          }
          if (outzipFile.Exists)
            outzipFile.Delete();
        } catch (Exception ex) {
          LoggerFactory.Logger.LogError(ex.Message);
        }
      }
    }

    /// <summary>
    /// Builds the URL from the configured log URL plus the put endpoint. The read stream is
    /// disposed once the send completes. A SendFileToCloudException is logged and turned into
    /// false, while other exceptions reach the caller's catch.
    /// </summary>
    private async static Task<bool> SendToCloud(FileInfo outzipFile, string outZipFileName) {
      string url = AppResources.AppResourceManager.Instance.LogURL + AppResources.AppResourceManager.LOG_PUT_ENDPOINT;
      try {
        if (outzipFile == null)
          return false;
        using (var streamContent = new StreamContent(outzipFile.OpenRead())) {
          return await ToDoManager.SendFileToCloud(url, outZipFileName, streamContent, DeviceUtils.DeviceName, DeviceUtils.LogUsername, DeviceUtils.LogPassword);
        }
      } catch (SendFileToCloudException ex) {
        LoggerFactory.Logger.LogError(ex);
      }
      return false;
    }

    static bool isValidLogFile(FileInfo file) {
      // The match is case-sensitive, so "APP.LOG" is not backed up.
      if (file.Name.EndsWith(".log"))
        return true;
      return false;
    }
  }
}

/*
 * Backs up device data by running several upload strategies over a shared cancellation token.
 * BackupTask is a singleton that fills a keyed table of strategies as its working folders resolve,
 * and Run waits for that table before starting each strategy. Every strategy reports failures
 * through Backup, which runs DoInternal on the thread pool and logs any exception instead of
 * passing it on. The database strategy copies and zips the current database files before
 * uploading, and the analytics strategy uploads each finished log file separately. Cancel stops
 * the Run loop and each strategy at its next cancellation check.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using AppResources;
using Misc;
using Evvezo.ContentDelivery.ToDo;

namespace BackUpAndRestore
{
    /// <summary>
    /// Base for one kind of backup; subclasses supply DoInternal and read BackupFolder and the
    /// token passed in by BackupTask.
    /// </summary>
    public abstract class BackupStrategy
    {
        protected readonly CancellationToken CancellationToken;

        protected BackupStrategy(DirectoryInfo backupFolder, CancellationToken cancellationToken)
        {
            BackupFolder = backupFolder;
            CancellationToken = cancellationToken;
        }

        public DirectoryInfo BackupFolder { get; private set; }

        public async Task Backup()
        {
            try
            {
                // Task.Run moves DoInternal, including any synchronous work before its first
                // await, off the caller's thread.
                await Task.Run(() => DoInternal());
            }
            catch(Exception ex)
            {
                // Failures end here, so callers of Backup never see an exception and only the log
                // records it.
                LoggerFactory.Logger.LogError(string.Format("Failed to run backup strategy {0} because of {1}", this, ex));
            }
        }

        protected abstract Task DoInternal();
    }

    public class AnalyticsBackupStrategy : BackupStrategy
    {        
        public AnalyticsBackupStrategy(DirectoryInfo backupFolder, CancellationToken cancellationToken) : base(backupFolder, cancellationToken)
        {
        }

        protected override async Task DoInternal()
        {
            // All three credentials are needed by SendToCloud; with any missing, nothing is sent
            // and no file is deleted.
            if (string.IsNullOrEmpty(DeviceUtils.DeviceName) || string.IsNullOrEmpty(DeviceUtils.LogUsername) || string.IsNullOrEmpty(DeviceUtils.LogPassword))
            {
                LoggerFactory.Logger.LogWarning("Analytics backup cannot be performed since device name, backup user or password are empty");
                return;
            }

            var analyticsFolder = this.BackupFolder;

            // Takes a snapshot of the folder, so files created during the loop wait for the next
            // run.
            var files = analyticsFolder.GetFiles();
            foreach (var file in files)
            {
                // Checked before each file, so a cancel leaves the remaining files in place for a
                // later run.
                if (this.CancellationToken.IsCancellationRequested) { return; }
                if (!isValidAnalyticsFile(file.Name)) { continue; }

                // The try is per file, so one failed upload or delete is logged and the loop goes
                // on to the next file.
                try 
                {
                    var success = await SendToCloud(file, file.Name);
                    if (success) 
                    {
                        if (this.CancellationToken.IsCancellationRequested) { return; }

                        // A file is deleted only after a reported success, so failed uploads stay
                        // and are retried on the next run.
                        if (file.Exists) file.Delete();
                    }
                }
                catch (Exception ex)
                {
                    LoggerFactory.Logger.LogError(string.Format("Failed to run backup analytics {0} because of {1}", file, ex));
                }
            }                        
        }

        private static async Task<bool> SendToCloud(FileInfo outzipFile, string outZipFileName)
        {
            // Both strategies post to this same endpoint and differ only in the credentials they
            // send.
            string requestURI = AppResourceManager.Instance.LogURL + AppResourceManager.LOG_PUT_ENDPOINT;
            if (outzipFile == null) return false;

            try 
            {
                // Disposing the StreamContent at the end of the using also releases the file
                // stream it wraps.
                using (var streamContent = new System.Net.Http.StreamContent(outzipFile.OpenRead()))
                {
                    var success = await ToDoManager.SendFileToCloud(requestURI, outZipFileName,
                        streamContent, DeviceUtils.DeviceName, DeviceUtils.LogUsername, DeviceUtils.LogPassword);
                    return success;
                }
            }
            catch (Exception ex)
            {
                LoggerFactory.Logger.LogError(ex);
                return false;
            }
        }

        private static bool isValidAnalyticsFile(string analyticsFileName)
        {
            // Only names ending in "log.gz" qualify; for example "app.log.gz" is sent and
            // "app.log" is skipped.
            return analyticsFileName.EndsWith("log.gz");
        }
    }

    public class BackupTask 
    {
        /// <summary>
        /// Keys for GetStrategy; AddBackupStrategies registers a strategy under each of them.
        /// </summary>
        public const string DBStrategyKey = "db";
        public const string LogsStrategyKey = "logs";
        public const string AnalyticsStrategyKey = "analytics";

        private static readonly BackupTask _instance;

        private Dictionary<string, BackupStrategy> _backupStrategies;
        /// <summary>
        /// Completed only once all three strategies are registered; Run waits on it.
        /// </summary>
        private readonly TaskCompletionSource<bool> _initializationSource;
        /// <summary>
        /// One source for all strategies, so a single Cancel reaches every strategy and the Run
        /// loop.
        /// </summary>
        private readonly CancellationTokenSource _cancellationToken;

        static BackupTask()
        {
            _instance = new BackupTask();
        }

        private BackupTask()
        {
            _initializationSource = new TaskCompletionSource<bool>();
            _cancellationToken = new CancellationTokenSource();
            // Not awaited: the constructor returns while folders are still being resolved, and
            // _initializationSource signals when the table is full.
            this.AddBackupStrategies();
        }

        private async Task AddBackupStrategies()
        {
            _backupStrategies = new Dictionary<string, BackupStrategy>();

            var source = await WorkingFolders.Instance.DatabasesFolder();
            _backupStrategies.Add(DBStrategyKey, new DatabaseBackupStrategy(source, _cancellationToken.Token));

            source = await WorkingFolders.Instance.UploadLogsFolder();
            _backupStrategies.Add(LogsStrategyKey, new LogBackupStrategy(source, _cancellationToken.Token));

            source = await WorkingFolders.Instance.AnalyticsLogsFolder();
            _backupStrategies.Add(AnalyticsStrategyKey, new AnalyticsBackupStrategy(source, _cancellationToken.Token));

            // Reached only after the third strategy is added, releasing any Run call already
            // waiting.
            _initializationSource.SetResult(true);
        }

        public static BackupTask Instance { get { return _instance; }}

        /// <summary>
        /// Calls made before initialization finishes wait here and then proceed.
        /// </summary>
        public async void Run()
        {
            await _initializationSource.Task;
        
            foreach (var dailyStrategy in _backupStrategies.Values)
            {
                if (_cancellationToken.IsCancellationRequested) { return; }
                // Backup is not awaited, so each strategy starts without waiting for the previous
                // one and they may run at the same time.
                dailyStrategy.Backup();
            }
        }

        public BackupStrategy GetStrategy(string key)
        {
            // Returns null for an unknown key, or for one not yet registered while initialization
            // is still running.
            if (!_backupStrategies.ContainsKey(key))
            {
                return null;
            }
            return _backupStrategies[key];
        }

        public void Cancel()
        {
            _cancellationToken.Cancel();
        }
    }
    
    public class DatabaseBackupStrategy : BackupStrategy
    {
        public DatabaseBackupStrategy(DirectoryInfo backupFolder, CancellationToken cancellationToken) : base(backupFolder, cancellationToken)
        {
        }

        protected override async Task DoInternal()
        {
            if (string.IsNullOrEmpty(DeviceUtils.DeviceName) || string.IsNullOrEmpty(DeviceUtils.BackupUsername) || string.IsNullOrEmpty(DeviceUtils.BackupPassword))
            {
                LoggerFactory.Logger.LogWarning("DBBackup cannot be performed since device name, backup user or password are empty");
                return;
            }

            // Skips when the last successful upload is 30 minutes old or less; for example 1500
            // seconds since then gives 25, so nothing runs.
            if (((DeviceUtils.EpochTimeSec - DeviceUtils.LastBackupSavedTimeSec) / 60) <= 30)
            {
                return;
            }

            if (this.CancellationToken.IsCancellationRequested) { return; }

            var tempBackupFolder = WorkingFolders.Instance.CreateUploadDbFolder();
            var outZipFileName = "databases.db.gz";
            var outzipFile = new FileInfo(Path.Combine(tempBackupFolder.FullName, outZipFileName));

            if (this.CancellationToken.IsCancellationRequested) { return; }

            // Removes an archive left by an earlier cancelled or failed run so it is not zipped
            // again.
            if (outzipFile.Exists) outzipFile.Delete();

            if (this.CancellationToken.IsCancellationRequested) { return; }

            DirectoryInfo source = await WorkingFolders.Instance.CurrentDatabasesFolder();

            await WorkingFolders.Instance.CopyAllFiles(source, tempBackupFolder);
            // Listed before zipping, so the list holds only the copied database files and not the
            // archive written next.
            var filesToDelete = tempBackupFolder.GetFiles();

            if (this.CancellationToken.IsCancellationRequested) { return; }

            var archive = new Archive();
            // Zips the whole temporary folder, which at this point holds the fresh copies and no
            // old archive.
            archive.ZipFolder(tempBackupFolder.FullName, outzipFile.FullName);

            // The copies are no longer needed once zipped; a cancel here leaves some of them for
            // the next run.
            foreach (var file in filesToDelete)
            {
                if (this.CancellationToken.IsCancellationRequested) { return; }
                file.Delete();
            }

            try
            {
                var success = await SendToCloud(outzipFile, outZipFileName);
                if (success)
                {
                    // Recorded on success only, which starts the 30 minute wait before the next
                    // database upload.
                    DeviceUtils.LastBackupSavedTimeSec = DeviceUtils.EpochTimeSec;
                    if (this.CancellationToken.IsCancellationRequested) { return; }

                    // A cancel just before this leaves the archive on disk. The next run removes
                    // it before zipping. Exists was cached before the archive was written.
                    outzipFile.Refresh();
                    if (outzipFile.Exists) outzipFile.Delete();
                }            
            }
            catch (Exception ex)
            {
                LoggerFactory.Logger.LogError(ex.Message);
            }                      
        }
        
        private static async Task<bool> SendToCloud(FileInfo outzipFile, string outZipFileName)
        {
            string requestURI = AppResourceManager.Instance.LogURL + AppResourceManager.LOG_PUT_ENDPOINT;
            if (outzipFile == null) return false;

            try 
            {
                using (var streamContent = new System.Net.Http.StreamContent(outzipFile.OpenRead()))
                {
                    var success = await ToDoManager.SendFileToCloud(requestURI, outZipFileName,
                        streamContent, DeviceUtils.DeviceName, DeviceUtils.BackupUsername, DeviceUtils.BackupPassword);
                    return success;
                }
            }
            catch (Exception ex)
            {
                LoggerFactory.Logger.LogError(ex);
                return false;
            }
        }
    }
}

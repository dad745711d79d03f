using System.IO.Compression;
using BackUpAndRestore;
using EvvezoServer;
using Misc;
using Xunit;

namespace Evvezo.Tests.Misc
{
    [Collection("server")]
    public class BackupTests
    {
        [Fact]
        public async Task BackupStrategiesUploadToTheServer()
        {
            using (var server = new StandInServer())
            {
                server.Start();
                server.AddCredentials("log-user", "log-pw");
                server.AddCredentials("backup-user", "backup-pw");
                DeviceUtils.DeviceName = "device-backup-test";
                DeviceUtils.LogUsername = "log-user";
                DeviceUtils.LogPassword = "log-pw";
                DeviceUtils.BackupUsername = "backup-user";
                DeviceUtils.BackupPassword = "backup-pw";
                DeviceUtils.LastBackupSavedTimeSec = 0;

                var log = Path.Combine((await WorkingFolders.Instance.UploadLogsFolder()).FullName, "backup-test.log");
                File.WriteAllText(log, "log line");
                var analytics = Path.Combine((await WorkingFolders.Instance.AnalyticsLogsFolder()).FullName, "analytics-test.log.gz");
                File.WriteAllText(analytics, "analytics");
                File.WriteAllText(Path.Combine((await WorkingFolders.Instance.CurrentDatabasesFolder()).FullName, "backup-test.db"), "db");

                await BackupTask.Instance.GetStrategy(BackupTask.LogsStrategyKey).Backup();
                await BackupTask.Instance.GetStrategy(BackupTask.AnalyticsStrategyKey).Backup();
                await BackupTask.Instance.GetStrategy(BackupTask.DBStrategyKey).Backup();

                var uploadedLog = server.GetUploadedFilePath("device-backup-test", "backup-test.log.gz");
                using (var reader = new StreamReader(new GZipStream(File.OpenRead(uploadedLog), CompressionMode.Decompress)))
                {
                    Assert.Equal("log line", reader.ReadToEnd());
                }
                Assert.False(File.Exists(log));
                Assert.Equal("analytics", File.ReadAllText(server.GetUploadedFilePath("device-backup-test", "analytics-test.log.gz")));
                Assert.False(File.Exists(analytics));

                using (var zip = ZipFile.OpenRead(server.GetUploadedFilePath("device-backup-test", "databases.db.gz")))
                {
                    Assert.Contains(zip.Entries, e => e.FullName == "backup-test.db");
                    Assert.DoesNotContain(zip.Entries, e => e.FullName == "databases.db.gz");
                }
                Assert.InRange(DeviceUtils.LastBackupSavedTimeSec, DeviceUtils.EpochTimeSec - 60, DeviceUtils.EpochTimeSec);
                Assert.Empty(WorkingFolders.Instance.CreateUploadDbFolder().GetFiles());
            }
        }
    }
}

using Evvezo.TextBooks;
using Misc;
using Xunit;

namespace Evvezo.Tests.Program
{
    public class ResetTests
    {
        [Fact]
        public async Task ResettingTheDeviceClearsItsSettingsDatabasesBooksAndJournals()
        {
            // Another data folder, so that the databases the other tests keep open stay.
            var dataRoot = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Directory.CreateTempSubdirectory("evvezo-reset-").FullName);
            try
            {
                DeviceUtils.UserId = 42;
                DeviceUtils.ResetDeviceRequired = true;
                var folders = new[] { await WorkingFolders.Instance.CurrentDatabasesFolder(), await WorkingFolders.Instance.BooksFolder(), await WorkingFolders.Instance.JournalsFolder() };
                Array.ForEach(folders, folder => File.WriteAllText(Path.Combine(folder.FullName, "data"), "data"));

                // As ApplicationShell.InitializeApp runs it.
                DeviceUtils.ResetDeviceRequired = !await new ResetManager().Run();

                Assert.False(DeviceUtils.ResetDeviceRequired);
                Assert.Equal(0, DeviceUtils.UserId);
                Assert.All(folders, folder => Assert.False(Directory.Exists(folder.FullName)));
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", dataRoot);
            }
        }
    }
}

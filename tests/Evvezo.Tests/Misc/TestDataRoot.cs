using System.Runtime.CompilerServices;

namespace Evvezo.Tests.Misc
{
    /// <summary>
    /// Points the program's data folder (WorkingFolders.DataRootFolder: ApplicationData, which is
    /// XDG_CONFIG_HOME on Linux) at a fresh temporary folder for the whole test run, so settings,
    /// logs, databases and uploads never touch the user's own.
    /// </summary>
    internal static class TestDataRoot
    {
        [ModuleInitializer]
        internal static void Initialize()
        {
            var root = Path.Combine(Path.GetTempPath(), "evvezo-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(root);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", root);
        }
    }
}

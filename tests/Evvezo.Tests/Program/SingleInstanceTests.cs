using Evvezo.TextBooks;
using Xunit;

namespace Evvezo.Tests.Program
{
    public class SingleInstanceTests
    {
        private class App : ISingleInstanceApp
        {
            public bool SignalExternalCommandLineArgs(IList<string> args)
            {
                return true;
            }
        }

        [Fact]
        public void ASecondInstanceIsRefusedUntilTheFirstOneCleansUp()
        {
            var name = "EvvezoTextbooksTest" + Guid.NewGuid().ToString("N");

            Assert.True(SingleInstance<App>.InitializeAsFirstInstance(name));
            Assert.False(SingleInstance<App>.InitializeAsFirstInstance(name));

            SingleInstance<App>.Cleanup();

            Assert.True(SingleInstance<App>.InitializeAsFirstInstance(name));
            SingleInstance<App>.Cleanup();
        }
    }
}

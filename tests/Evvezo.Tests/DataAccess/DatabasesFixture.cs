using Evvezo.DataAccess;
using Evvezo.Storage.DataAccess.DataStore;
using Xunit;

namespace Evvezo.Tests.DataAccess
{
    /// <summary>
    /// Opens the five stores once per test run, in ApplicationShell.LoadDatabases' order, in the
    /// run's temporary data folder (Misc/TestDataRoot). The stores are process-wide singletons, so
    /// every test that uses them joins the "Databases" collection or calls OpenStores.
    /// </summary>
    public sealed class DatabasesFixture
    {
        private static readonly Lazy<Task> Opened = new Lazy<Task>(() => Task.Run(async () =>
        {
            await ContentManagerStore.Instance.InitializeStore();
            await BookReaderStore.Instance.InitializeStore();
            await TodoClientStore.Instance.InitializeStore();
            await JournalStore.Instance.InitializeStore();
            await BookMetadataStore.Instance.InitializeStore();
        }));

        public DatabasesFixture()
        {
            OpenStores().GetAwaiter().GetResult();
        }

        public static Task OpenStores()
        {
            return Opened.Value;
        }
    }

    [CollectionDefinition("Databases")]
    public class DatabasesCollection : ICollectionFixture<DatabasesFixture>
    {
    }
}

using System.Collections.Generic;
using System.Threading.Tasks;

namespace Evvezo.DataAccess.Provider
{
    /// <summary>
    /// Hands out one SQLite data store per database file name, kept until it is removed. The files
    /// live in the current databases folder of the storage wrapper.
    /// </summary>
    internal class DataStoreProvider : IDataStoreProviderBase
    {
        public static readonly DataStoreProvider Instance = new DataStoreProvider();

        private readonly Dictionary<string, IDataStore> _dataStores = new Dictionary<string, IDataStore>();

        public async Task<IDataStore> CreateDefaultDataStore(string dbName)
        {
            IDataStore dataStore;
            if (!_dataStores.TryGetValue(dbName, out dataStore))
            {
                dataStore = new DataStore
                {
                    DatabasePath = await Misc.WindowsStorageWrapperFactory.GetWrapper().GetDatabasesFolder(),
                    DatabaseName = dbName
                };
                _dataStores[dbName] = dataStore;
            }
            return dataStore;
        }

        public void RemoveDataStore(string dbName)
        {
            _dataStores.Remove(dbName);
        }
    }
}

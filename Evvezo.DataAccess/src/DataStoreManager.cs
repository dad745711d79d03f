/*
 * Maps each DataStoreTypes value to its own fixed database file name and forwards creation or
 * removal to DataStoreProvider.Instance. InitDataStore awaits the provider's default store for
 * that file. RemoveDataStore hands the same name back.
 */
using System;
using Evvezo.DataAccess.Provider;
using System.Threading.Tasks;

namespace Evvezo.DataAccess
{
    /// <summary>
    /// Stateless apart from the shared Instance; every call goes straight to DataStoreProvider.
    /// </summary>
    internal class DataStoreManager
    {
        public static readonly DataStoreManager Instance = new DataStoreManager();

        // For every db created, abstract it by getting a new datastore everytime.
        // We can decide whether to keep the datastore open all the time or just create a new one everytime.
        async public Task<IDataStore> InitDataStore(DataStoreTypes dataStoreType)
        {
            // Stays null for any enum value not listed below, and the caller then gets null.
            IDataStore dataStore = null;
            switch (dataStoreType)
            {
                case DataStoreTypes.ContentManager:
                    // Each type has a distinct file name. The same names appear in
                    // RemoveDataStore, so the two switches must change together or removal targets
                    // the wrong file.
                    dataStore = await DataStoreProvider.Instance.CreateDefaultDataStore("0000000000000001.db");
                    break;
                case DataStoreTypes.BookReader:
                    dataStore = await DataStoreProvider.Instance.CreateDefaultDataStore("0000000000000002.db");
                    break;
                case DataStoreTypes.Journal:
                    dataStore = await DataStoreProvider.Instance.CreateDefaultDataStore("0000000000000003.db");
                    break;
                case DataStoreTypes.TodoClient:
                   dataStore = await DataStoreProvider.Instance.CreateDefaultDataStore("0000000000000004.db");
                    break;
                case DataStoreTypes.BookMetadata:
                    dataStore = await DataStoreProvider.Instance.CreateDefaultDataStore("0000000000000005.db");
                    break;
            }

            return dataStore;
        }

        /// <summary>
        /// Unlisted enum values fall through the switch and do nothing.
        /// </summary>
        public void RemoveDataStore(DataStoreTypes dataStoreType)
        {
            switch(dataStoreType)
            {
                case DataStoreTypes.ContentManager:
                    DataStoreProvider.Instance.RemoveDataStore("0000000000000001.db");
                    break;
                case DataStoreTypes.BookReader:
                    DataStoreProvider.Instance.RemoveDataStore("0000000000000002.db");
                    break;
                case DataStoreTypes.Journal:
                    DataStoreProvider.Instance.RemoveDataStore("0000000000000003.db");
                    break;
                case DataStoreTypes.TodoClient:
                    DataStoreProvider.Instance.RemoveDataStore("0000000000000004.db");
                    break;
                case DataStoreTypes.BookMetadata:
                    DataStoreProvider.Instance.RemoveDataStore("0000000000000005.db");
                    break;


            }
        }
    }
}

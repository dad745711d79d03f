/*
 * Providers create a default data store by name, asynchronously, or remove one.
 */
using System.Threading.Tasks;

namespace Evvezo.DataAccess.Provider
{
    internal interface IDataStoreProviderBase
    {
        Task<IDataStore> CreateDefaultDataStore(string dbName);
        void RemoveDataStore(string dbName);
    }
}

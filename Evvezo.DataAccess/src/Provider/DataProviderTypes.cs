/*
 * Database engines a provider can target: SQLite3 or SQL Compact.
 */
namespace Evvezo.DataAccess.Provider
{
    internal enum DataProviderTypes
    {
        SQLite3,
        SQLCompact
    }
}

/*
 * Names the kinds of data store and sets the contract each store exposes: opening asynchronously,
 * checking or closing its state, telling whether it is new, running work in a transaction, and
 * table and query helpers that take an explicit SQLite connection.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Evvezo.Storage.DataAccess;
using SQLite;

namespace Evvezo.DataAccess
{
    public enum DataStoreTypes
    {
        BookMetadata,
        BookReader,
        ContentManager,
        Journal,
        TodoClient
    }

    public interface IDataStore
    {
        Task<bool> Open();
        
        bool IsOpen();

        void Close();

        bool IsNew();

        Database Database { get; }

        bool ExecuteStatementInTransaction(Func<bool> toExecuteInTransaction);


        bool TableExists(SQLiteConnection conn, string tableName);

        bool ExecuteNonQuery(SQLiteConnection conn, List<string> query);

        bool CreateTable(SQLiteConnection conn, string tableQuery);

        string ConnectionString { get; set; }
    }
}

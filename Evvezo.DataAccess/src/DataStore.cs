/*
 * Wraps one SQLite database file behind IDataStore. Open must run first: it checks for, or
 * creates, the file at DatabasePath plus DatabaseName, then builds the Database object and the
 * Massive DynamicModel that the other methods use. TableExists, CreateTable and ExecuteNonQuery
 * take a caller's connection. The last two attach it to the shared Database for the duration of
 * one call and detach it afterwards. Close drops the Database reference and clears the open flag.
 */
using Evvezo.Storage.DataAccess;
using System;
using System.Collections.Generic;
using System.IO;
using SQLite;
using Massive.SQLite;
using System.Threading.Tasks;
using System.Linq;

namespace Evvezo.DataAccess
{
    class DataStore : IDataStore
    {
        #region [ class data ]
        Database sqliteDB = null;
        public bool IsNew()
        {
            return _isNew;
        }
        public string DatabasePath { get; set; }
        public string DatabaseName { get; set; }
        bool _isOpen = false;
        bool _isNew = false;
        /// <summary>
        /// Massive model opened over sqliteDB; null until Open succeeds, so the query methods throw
        /// NullReferenceException if called before it.
        /// </summary>
        DynamicModel _massive = null; 
        #endregion

        #region [ data store ops ]
        public bool ExecuteStatementInTransaction(Func<bool> toExecuteInTransaction)
        {
            return sqliteDB.ExecuteStatementInTransaction(toExecuteInTransaction);
        }

        /// <summary>
        /// Defaults to true, so when DatabasePath or DatabaseName is empty no check runs and Open
        /// treats the database as existing.
        /// </summary>
        async private Task<bool> DatabaseExists()
        {
            bool existing = true;
            if (!string.IsNullOrEmpty(this.DatabasePath) && !string.IsNullOrEmpty(this.DatabaseName))
            {
				var dbPath = Path.Combine(this.DatabasePath,this.DatabaseName);
                existing = await CheckExists(dbPath);
            }

            return existing;
        }

        /// <summary>
        /// Returns false both when the file was missing (it is created first) and when anything
        /// throws, so either case makes Open set _isNew.
        /// </summary>
        async private Task<bool> CheckExists(string path)
        {
            bool success = true;
            try
            {
                success = await Misc.WindowsStorageWrapperFactory.GetWrapper().DoesFileExists("", path);

                if (!success)
                {
                    // The file is created from DatabaseName alone, while the existence check above
                    // used the combined path.
                    await Misc.WindowsStorageWrapperFactory.GetWrapper().CreateDatabaseFile(this.DatabaseName);
                }
            }
            catch (Exception ex)
            {
               Misc.LoggerFactory.Logger.LogError(ex);

                success = false;
            }

            return success;
        }

        public string ConnectionString { get; set; }

        async public Task<bool> Open()
		{
			// Must run before the path check, because DatabaseExists may create the missing file
			// that the connection then opens.
			this._isNew = !(await this.DatabaseExists ());
			if (! string.IsNullOrEmpty (this.DatabasePath) && ! string.IsNullOrEmpty (this.DatabaseName)) {
				// For example, a DatabasePath of "data" and a DatabaseName of "a.db" give the
				// connection string "data/a.db" on a '/' separator. If either value is empty,
				// nothing opens and the method returns the previous _isOpen value.
				this.ConnectionString = Path.Combine (this.DatabasePath, this.DatabaseName);
                sqliteDB = new Database(this.ConnectionString);
				_isOpen = true;
				_massive = DynamicModel.Open(this.ConnectionString, sqliteDB);
            }
            return _isOpen;
        }

        public bool TableExists(SQLiteConnection conn, string tableName)
        {
            if (string.IsNullOrEmpty(tableName))
            {
                throw new DBException(DBException.ParameterError, "Value missing: tableName");
            }

			// Counts sqlite_master rows of type table with the given name, so the result is 0 or
			// 1. The name is bound as parameter @0 and not concatenated.
			var value = _massive.Scalar ("select count(*) from sqlite_master where type='table' and name=@0", conn, tableName);
			if (value == null) {
				return false;
			}
			var count = Convert.ToInt32 (value);

			return count > 0;
        }

		public bool CreateTable(SQLiteConnection conn, string tableQuery)
		{
			if (string.IsNullOrEmpty(tableQuery))
			{
				throw new DBException(DBException.ParameterError, "Value missing: tableQuery");
			}

			try
			{
				// The caller's connection is attached only while this statement runs. The finally
				// block detaches it even if Execute throws, and that exception still reaches the
				// caller.
				sqliteDB.SQLiteConnection = conn;
				_massive.Execute(tableQuery);
				return true;
			}
			finally
			{
				sqliteDB.SQLiteConnection = null;
			}
		}

		public bool ExecuteNonQuery(SQLiteConnection conn, List<string> query)
		{
			var result = 0;

			try
			{
				sqliteDB.SQLiteConnection = conn;
				// Select is lazy, so the commands are created only when Execute enumerates them,
				// while conn is still attached. A null list throws ArgumentNullException inside
				// the try block.
				var commands = query.Select (x => _massive.CreateCommand (x));
				result = _massive.Execute (commands);
			}
			finally
			{
				sqliteDB.SQLiteConnection = null;
			}

			// True only when Execute reports a positive total; zero means false.
			return result > 0;
		}

        public bool IsOpen()
        {
            return _isOpen;
        }

        /// <summary>
        /// Drops the Database reference and marks the store closed; _massive is kept.
        /// </summary>
        public void Close()
        {
            sqliteDB = null;
            _isOpen = false;
        }

        /// <summary>
        /// Null before Open and again after Close.
        /// </summary>
        public Database Database
        {
            get
            {
                return sqliteDB;
            }
        }
        #endregion
    }
}

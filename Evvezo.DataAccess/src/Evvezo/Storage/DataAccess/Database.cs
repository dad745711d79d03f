/*
 * Holds one SQLite connection to a database file and runs caller-supplied work inside a
 * transaction, with one transaction at a time per instance guarded by a monitor lock. If the
 * constructor fails to open the connection, it is logged and reopened on the next transaction. The
 * delegate's boolean decides commit or rollback, and any exception rolls back and yields false.
 */
namespace Evvezo.Storage.DataAccess
{
    using System;
    using SQLite;
    using Misc;

    /// <summary>
    /// This class only stays in memory in demand.
    /// </summary>
    public class Database
    {
        private readonly object _locker = new object();

        private string ConnectionString { get; set; }

        private bool IsReady { get; set; }

        public SQLiteConnection SQLiteConnection { get; set; }

        private static int LockCount { get; set; }

        public long LastInsertRowId { get; private set; }

        private bool _transactionAlreadyCreated;

        /// <summary>
        /// Creates a new <see cref="Database"/> instance.
        /// </summary>
        /// <param name="dbPath">
        /// File path.
        /// </param>
        public Database(string dbPath)
        {
            LockCount = 0;
            ConnectionString = dbPath;
            try
           {
                SQLiteConnection = new SQLiteConnection(ConnectionString, true);
                IsReady = true;
            }
            catch (Exception ex)
            {
                LoggerFactory.Logger.LogError(ex.StackTrace);
                IsReady = false;
            }
        }

        public bool ExecuteStatementInTransaction(Func<bool> toExecuteInTransaction)
        {
            var result = false;
            // Waits at most two seconds for the lock; on timeout the delegate never runs and false
            // is returned.
            if (!System.Threading.Monitor.TryEnter(_locker, 2000))
            {
                LoggerFactory.Logger.LogError("Possible deadlock detected while trying to open a transaction!!!");
                return false;
            }

            // Monitor locks are re-entrant, so a call made from inside the delegate on the same
            // thread gets past TryEnter; this flag is what detects it. The lock is released by
            // hand because the finally block is not yet in effect.
            if (_transactionAlreadyCreated)
            {
                LoggerFactory.Logger.LogError("Nested transactions not supported!!!");
                System.Threading.Monitor.Exit(_locker);
                throw new InvalidOperationException("Nested transactions not supported!!!");
            }

            try
            {
                try
                {
                    if (SQLiteConnection == null)
                    {
                        SQLiteConnection = new SQLiteConnection(ConnectionString, true);
                    }

                    SQLiteConnection.BeginTransaction();
                    _transactionAlreadyCreated = true;
                    result = toExecuteInTransaction.Invoke();

                    if (result)
                    {
                        SQLiteConnection.Commit();
                    }
                    else
                    {
                        SQLiteConnection.Rollback();
                    }
                }
                catch(Exception ex)
                {
                    result = false;
                    LoggerFactory.Logger.LogError(ex);
                    // If this rollback itself throws, the outer catch logs it and the result stays
                    // false.
                    SQLiteConnection.Rollback();
                }
            }
            catch (Exception rollbackEx)
            {
                LoggerFactory.Logger.LogError(rollbackEx);
                result = false;
            }
            finally
            {
                // Runs on every path after the lock was taken, so the flag is reset and the lock
                // freed even when commit or rollback throws.
                _transactionAlreadyCreated = false;
                System.Threading.Monitor.Exit(_locker);
            }
            return result;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using Evvezo.Storage.DataAccess;
using SQLite;
using SQLitePCL;

namespace Massive.SQLite
{
    /// <summary>
    ///     A class that wraps your database table in Dynamic Funtime, over sqlite-net.
    ///     The connection is taken from the Database on every call, so work done inside
    ///     Database.ExecuteStatementInTransaction (or on a connection swapped in for setup) joins
    ///     that transaction. Arguments bind by position: args[i] fills SQL parameter i+1.
    /// </summary>
    public class DynamicModel
    {
        private readonly string _connectionString;
        private readonly Database _database;

        public DynamicModel(string connectionString, Database database, string tableName = "", string primaryKeyField = "")
        {
            _connectionString = connectionString;
            _database = database;
            TableName = tableName == "" ? this.GetType().Name : tableName;
            PrimaryKeyField = string.IsNullOrEmpty(primaryKeyField) ? "ID" : primaryKeyField;
        }

        /// <summary>
        /// A table-less model for raw SQL.
        /// </summary>
        public static DynamicModel Open(string connectionString, Database database)
        {
            return new DynamicModel(connectionString, database);
        }

        public string TableName { get; set; }
        public string PrimaryKeyField { get; set; }

        /// <summary>
        /// The Database's current connection; when it has none, one is opened and stored back.
        /// </summary>
        private SQLiteConnection Connection
        {
            get
            {
                if (_database.SQLiteConnection == null)
                {
                    _database.SQLiteConnection = new SQLiteConnection(_connectionString, true);
                }
                return _database.SQLiteConnection;
            }
        }

        /// <summary>
        /// Enumerates the reader yielding the result - rows are ExpandoObjects, read into a list
        /// before returning.
        /// </summary>
        public IEnumerable<dynamic> Query(string sql, params object[] args)
        {
            var rows = new List<dynamic>();
            var conn = Connection;
            var stmt = Prepare(conn, sql, args);
            try
            {
                while (Step(conn, stmt))
                {
                    var row = (IDictionary<string, object>)new ExpandoObject();
                    for (int i = 0; i < SQLite3.ColumnCount(stmt); i++)
                    {
                        row[SQLite3.ColumnName16(stmt, i)] = ReadColumn(stmt, i);
                    }
                    rows.Add(row);
                }
            }
            finally
            {
                SQLite3.Finalize(stmt);
            }
            return rows;
        }

        /// <summary>
        /// Returns a single result: the first column of the first row, or null.
        /// </summary>
        public dynamic Scalar(string sql, params object[] args)
        {
            return Scalar(sql, Connection, args);
        }

        public dynamic Scalar(string sql, SQLiteConnection conn, params object[] args)
        {
            var stmt = Prepare(conn, sql, args);
            try
            {
                return Step(conn, stmt) ? ReadColumn(stmt, 0) : null;
            }
            finally
            {
                SQLite3.Finalize(stmt);
            }
        }

        /// <summary>
        /// Executes a single statement and returns the number of rows changed.
        /// </summary>
        public int Execute(string sql, params object[] args)
        {
            var conn = Connection;
            var stmt = Prepare(conn, sql, args);
            try
            {
                Step(conn, stmt);
                return SQLite3.Changes(conn.Handle);
            }
            finally
            {
                SQLite3.Finalize(stmt);
            }
        }

        /// <summary>
        /// Executes a series of commands in a transaction; when one is already open on the
        /// connection they join it instead.
        /// </summary>
        public int Execute(IEnumerable<SQLiteCommand> commands)
        {
            var conn = Connection;
            var ownTransaction = !conn.IsInTransaction;
            var result = 0;
            if (ownTransaction)
            {
                conn.BeginTransaction();
            }
            try
            {
                foreach (var cmd in commands)
                {
                    result += cmd.ExecuteNonQuery();
                }
                if (ownTransaction)
                {
                    conn.Commit();
                }
            }
            catch
            {
                if (ownTransaction)
                {
                    conn.Rollback();
                }
                throw;
            }
            return result;
        }

        public int ExecuteInTransaction(List<SQLiteCommand> commands)
        {
            return Execute(commands);
        }

        public SQLiteCommand CreateCommand(string sql, params object[] args)
        {
            return Connection.CreateCommand(sql, args ?? new object[0]);
        }

        /// <summary>
        /// Returns all records complying with the passed-in WHERE clause and arguments, ordered as
        /// specified, limited by limit (0 means all).
        /// </summary>
        public IEnumerable<dynamic> All(string where = "", string orderBy = "", int limit = 0, string columns = "*", params object[] args)
        {
            var sql = string.Format("SELECT {0} FROM {1} ", columns, TableName);
            if (!string.IsNullOrEmpty(where))
            {
                sql += Where(where);
            }
            if (!string.IsNullOrEmpty(orderBy))
            {
                sql += orderBy.Trim().StartsWith("order by", StringComparison.OrdinalIgnoreCase) ? " " + orderBy : " ORDER BY " + orderBy;
            }
            if (limit > 0)
            {
                sql += " LIMIT " + limit;
            }
            return Query(sql, args);
        }

        /// <summary>
        /// Returns the first record matching the WHERE clause, or null.
        /// </summary>
        public dynamic Single(string where, params object[] args)
        {
            return All(where, "", 1, "*", args).FirstOrDefault();
        }

        /// <summary>
        /// Returns the record with this primary key, or null.
        /// </summary>
        public dynamic Single(int key, string columns = "*")
        {
            return All(PrimaryKeyField + "=@0", "", 1, columns, key).FirstOrDefault();
        }

        /// <summary>
        /// Adds a record; the object's property names are the column names. Returns the new row id.
        /// </summary>
        public int Insert(object o)
        {
            CreateInsertCommand(o).ExecuteNonQuery();
            return (int)SQLite3.LastInsertRowid(Connection.Handle);
        }

        public SQLiteCommand CreateInsertCommand(object o)
        {
            var settings = o.ToDictionary();
            var sql = string.Format("INSERT INTO {0} ({1}) VALUES ({2})", TableName,
                string.Join(", ", settings.Keys), string.Join(", ", settings.Keys.Select((key, i) => "@" + i)));
            return CreateCommand(sql, settings.Values.ToArray());
        }

        /// <summary>
        /// Updates the record with this key; null properties and the primary key are not written.
        /// Returns the number of rows changed.
        /// </summary>
        public int Update(object o, object key)
        {
            var sets = new List<string>();
            var args = new List<object>();
            foreach (var item in o.ToDictionary())
            {
                if (!item.Key.Equals(PrimaryKeyField, StringComparison.OrdinalIgnoreCase) && item.Value != null)
                {
                    sets.Add(string.Format("{0} = @{1}", item.Key, args.Count));
                    args.Add(item.Value);
                }
            }
            args.Add(key);
            var sql = string.Format("UPDATE {0} SET {1} WHERE {2} = @{3}", TableName, string.Join(", ", sets), PrimaryKeyField, args.Count - 1);
            return Execute(sql, args.ToArray());
        }

        /// <summary>
        /// Removes the record with this key or, without a key, the records matching the WHERE
        /// clause. Returns the number of rows removed.
        /// </summary>
        public int Delete(object key = null, string where = "", params object[] args)
        {
            return CreateDeleteCommand(where, key, args).ExecuteNonQuery();
        }

        public SQLiteCommand CreateDeleteCommand(string where = "", object key = null, params object[] args)
        {
            var sql = string.Format("DELETE FROM {0} ", TableName);
            if (key != null)
            {
                sql += string.Format("WHERE {0}=@0", PrimaryKeyField);
                args = new object[] { key };
            }
            else if (!string.IsNullOrEmpty(where))
            {
                sql += Where(where);
            }
            return CreateCommand(sql, args);
        }

        private static string Where(string where)
        {
            return where.Trim().StartsWith("where", StringComparison.OrdinalIgnoreCase) ? where : "WHERE " + where;
        }

        private static sqlite3_stmt Prepare(SQLiteConnection conn, string sql, object[] args)
        {
            var stmt = SQLite3.Prepare2(conn.Handle, sql);
            for (int i = 0; args != null && i < args.Length; i++)
            {
                // Parameters past the statement's last one are ignored by SQLite.
                var index = i + 1;
                var value = args[i];
                if (value == null)
                {
                    SQLite3.BindNull(stmt, index);
                }
                else if (value is string)
                {
                    SQLite3.BindText(stmt, index, (string)value, -1, new IntPtr(-1));
                }
                else if (value is double || value is float || value is decimal)
                {
                    SQLite3.BindDouble(stmt, index, Convert.ToDouble(value));
                }
                else if (value is byte[])
                {
                    SQLite3.BindBlob(stmt, index, (byte[])value, ((byte[])value).Length, new IntPtr(-1));
                }
                else if (value is DateTime)
                {
                    SQLite3.BindInt64(stmt, index, ((DateTime)value).Ticks);
                }
                else if (value is IConvertible)
                {
                    // Integers, booleans and enums.
                    SQLite3.BindInt64(stmt, index, Convert.ToInt64(value));
                }
                else
                {
                    SQLite3.BindText(stmt, index, value.ToString(), -1, new IntPtr(-1));
                }
            }
            return stmt;
        }

        /// <summary>
        /// True when a row is ready, false when the statement is done; an error throws.
        /// </summary>
        private static bool Step(SQLiteConnection conn, sqlite3_stmt stmt)
        {
            var result = SQLite3.Step(stmt);
            if (result == SQLite3.Result.Row)
            {
                return true;
            }
            if (result == SQLite3.Result.Done)
            {
                return false;
            }
            throw SQLiteException.New(result, SQLite3.GetErrmsg(conn.Handle));
        }

        private static object ReadColumn(sqlite3_stmt stmt, int index)
        {
            switch (SQLite3.ColumnType(stmt, index))
            {
                case SQLite3.ColType.Integer:
                    return SQLite3.ColumnInt64(stmt, index);
                case SQLite3.ColType.Float:
                    return SQLite3.ColumnDouble(stmt, index);
                case SQLite3.ColType.Text:
                    return SQLite3.ColumnString(stmt, index);
                case SQLite3.ColType.Blob:
                    return SQLite3.ColumnByteArray(stmt, index);
                default:
                    return null;
            }
        }
    }
}

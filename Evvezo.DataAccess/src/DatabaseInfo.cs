/*
 * Plain containers that describe a database schema: a named database holding tables, each with its
 * creation SQL, index statements and insert statements. Constructors start every string empty and
 * every list empty, never null.
 */
using System.Collections.Generic;
using Massive.SQLite;
using Evvezo.Storage.DataAccess;
using SQLite;
using Evvezo.DataAccess.Provider;

namespace Evvezo.DataAccess
{
    public class DatabaseInfo
    {
        public string Name { get; set; }
        /// <summary>
        /// Created empty so callers can Add without a null check.
        /// </summary>
        public List<DatabaseTable> Tables { get; set; }
        public DatabaseInfo()
        {
            this.Name = string.Empty;
            this.Tables = new List<DatabaseTable>();
        }
    }

    public class DatabaseTable
    {
        public string Name { get; set; }
        public string SQL { get; set; }
        /// <summary>
        /// Statement strings kept per table; nothing here orders or validates them.
        /// </summary>
        public List<string> Indexes { get; set; }
        public List<string> Inserts { get; set; }
        public DatabaseTable()
        {
            this.Name = string.Empty;
            this.SQL = string.Empty;
            this.Indexes = new List<string>();
            this.Inserts = new List<string>();
        }
    }
}

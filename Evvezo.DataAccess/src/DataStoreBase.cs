/*
 * Opens a data store of a given type and, when the store is new, builds its schema from an SQL
 * script. InitializeStore gets the store from DataStoreManager, opens it, caches its connection
 * string and then calls SetupDatabase. SetupDatabase asks LoadDatabase to read
 * "SQLScripts/<DataBaseName>.sql" and group its lines into tables, each with its index and insert
 * statements. The tables are then created in one transaction, which is rolled back unless every
 * table exists at the end. Derived stores pass their type to the constructor, use the protected
 * table-name constants, and must call InitializeStore before anything that reads _dataStore or
 * ConnectionString.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Evvezo.DataAccess.ContentManager;
using Evvezo.Storage.DataAccess.DataStore;
using static Evvezo.DataAccess.DBException;
using static Evvezo.DataAccess.DataStoreBase;




// ReSharper disable CheckNamespace
namespace Evvezo.DataAccess
// ReSharper restore CheckNamespace
{
    /// <summary>
    /// This is base class having all the functionality to be inherited and used to interact with database.
    /// </summary>
    public class DataStoreBase
    {
        #region DataStore Instances
        /// <summary>
        /// Public database file names, one per store; the setup script is chosen from DataBaseName,
        /// not from these values.
        /// </summary>
        public const string ContentManagerDB = "0000000000000001.db";
        public const string BookReaderDB = "0000000000000002.db";
        public const string JournalDB = "0000000000000003.db";
        public const string TodoClientDB = "0000000000000004.db";
        public const string BookMetadataDB = "0000000000000005.db";
        #endregion DataStore Instances

        #region Content Manager Table Names

        #region Book Metadata
        /// <summary>
        /// The prefix (_bm_, _br_, _cm_, _j_, _tc_) groups names by store; several constants in
        /// different groups hold the same string, such as "version" or "app", so only the prefix
        /// tells them apart.
        /// </summary>
        protected const string _bm_metaContentAv_TableName = "meta_content_av";
        protected const string _bm_version_TableName = "version";
        protected const string _bm_educationalInstitutions_TableName = "educational_institutions";
        #endregion Book Metadata

        #region BookReader
        // Run time tables - automatically generated

        // Note: This is the first table to be created in code base 
        // and is used to verify the schema version.
        // DO NOT drop this table or alter the first column
        protected const string _br_app_TableName = "app";
        protected const string _br_appAv_TableName = "app_av";
        protected const string _br_appContent_TableName = "app_content";
        protected const string _br_appContentAv_TableName = "app_content_av";

        protected const string _br_bookmark_TableName = "bookmark";
        protected const string _br_content_TableName = "content";
        protected const string _br_contentMarkup_TableName = "content_markup";
        protected const string _br_contentMarkupType_TableName = "content_markup_type";
        protected const string _br_contentPage_TableName = "content_page";
        protected const string _br_contentSection_TableName = "content_section";

        protected const string _br_contentMarkupLink_TableName = "content_markup_link";
        protected const string _br_sections_TableName = "sections";
        protected const string _br_links_TableName = "links";
        protected const string _br_sectionsLinks_TableName = "sections_links";
        protected const string _br_linkProperties_TableName = "link_properties";
        protected const string _br_linkPages_TableName = "link_pages";

        protected const string _br_glossary_TableName = "glossary";
        protected const string _br_definition_TableName = "definition";
        protected const string _br_glossaryPage_TableName = "glossary_page";
        protected const string _br_flashcardsMode_TableName = "flashcards_mode";
        protected const string _br_flashcardsRating_TableName = "flashcards_rating";
        protected const string _br_flashcards_TableName = "flashcards";
        protected const string _br_glossaryProperty_TableName = "glossary_property";

        protected const string _br_highlightType_TableName = "highlight_type";
        protected const string _br_highlight_TableName = "highlight";
        protected const string _br_stickyNote_TableName = "sticky_note";

        protected const string _br_quiz_TableName = "quiz";
        protected const string _br_quizItem_TableName = "quiz_item";
        protected const string _br_quizScore_TableName = "quiz_score";

        protected const string _br_version_TableName = "version";
        protected const string _br_anchorPosPage_TableName = "anchor_pos_page";
        protected const string _br_anchorTerm_TableName = "anchor_term";
        protected const string _br_mediaLink_TableName = "media_link";
        protected const string _br_mediaLinkProperties_TableName = "media_link_properties";

        protected const string _br_kUser_TableName = "k_user";

        #endregion BookReader

        #region ContentManager
        // Note: This is the first table to be created in code base 
        // and is used to verify the schema version.
        // DO NOT drop this table or alter the first column
        protected const string _cm_activity_TableName = "activity";
        protected const string _cm_activityContent_TableName = "activity_content";
        protected const string _cm_activityType_TableName = "activity_type";

        protected const string _cm_app_TableName = "app";
        protected const string _cm_appAv_TableName = "app_av";
        protected const string _cm_appContent_TableName = "app_content";
        protected const string _cm_appContentAv_TableName = "app_content_av";

        protected const string _cm_content_TableName = "content";
        protected const string _cm_productLicense_TableName = "product_license";
        protected const string _cm_term_TableName = "term";
        protected const string _cm_termActivity_TableName = "term_activity";
        protected const string _cm_termType_TableName = "term_type";
        protected const string _cm_termValue_TableName = "term_value";
        protected const string _cm_version_TableName = "version";

        #endregion ContentManager

        #region Journal
        // Note: This is the first table to be created in code base 
        // and is used to verify the schema version.
        // DO NOT drop this table or alter the first column
        protected const string _j_ugcType_TableName = "ugc_type";

        protected const string _j_journalAssetMarkup_TableName = "journal_asset_markup";
        protected const string _j_journalAsset_TableName = "journal_asset";
        protected const string _j_journalAssetWeblink_TableName = "journal_asset_weblink";

        #endregion Journal

        #region TodoClient
        // Note: This is the first table to be created in code base 
        // and is used to verify the schema version.
        // DO NOT drop this table or alter the first column
        protected const string _tc_actionType_TableName = "action_type";

        protected const string _tc_deviceAction_TableName = "device_action";
        protected const string _tc_statusType_TableName = "status_type";
        protected const string _tc_syncUgcToCloud_TableName = "sync_ugc_to_cloud";
        protected const string _tc_syncUgcFromCloud_TableName = "sync_ugc_from_cloud";

        protected const string _tc_version_TableName = "version";
        #endregion TodoClient

        #endregion Content Manager Table Names

        /// <summary>
        /// Reference to datastore
        /// </summary>
        internal IDataStore _dataStore;

        /// <summary>
        /// Stores the database name
        /// </summary>
        internal string DataBaseName { get; set; }

        /// <summary>
        /// Set once in the constructor; used both to obtain the store from DataStoreManager and to
        /// remove it again when loading the script fails.
        /// </summary>
        private DataStoreTypes _dataStoreType;
        /// <summary>
        /// Empty until InitializeStore runs; SetupDatabase opens its own SQLiteConnection with this
        /// value, so it must be filled first.
        /// </summary>
        private string ConnectionString = string.Empty; // storing the connString instead of touching _dataStore.ConnectionString everytime

        /// <summary>
        /// Constructor to initialize the store of given type
        /// </summary>
        /// <param name="dataStoreType">Type of the datastore</param>
        public DataStoreBase(DataStoreTypes dataStoreType)
        {
            _dataStoreType = dataStoreType;
            // The enum member name becomes the database name, e.g. DataStoreTypes.BookMetadata
            // gives "BookMetadata", which GetFileContents turns into the script
            // "SQLScripts/BookMetadata.sql".
            DataBaseName = Enum.GetName(typeof(DataStoreTypes), _dataStoreType);
        }

        /// <summary>
        /// This is to initialize the datastore.
        /// </summary>
        /// <returns>boolean to determine success of store initialization</returns>
        public virtual async Task<bool> InitializeStore()
        {
            _dataStore = await DataStoreManager.Instance.InitDataStore(_dataStoreType);
            //Database open
            if (_dataStore == null) throw new DBException(DBError, "Evvezo.DataAccess dataStore is null");
            // The result of Open is what InitializeStore returns; setup failure is reported by
            // throwing, not by this value, and setup still runs if Open returns false.
            bool result = await _dataStore.Open();
            // Captured after Open and before SetupDatabase, which connects with it.
            ConnectionString = _dataStore.ConnectionString;
            bool flag = await SetupDatabase();
            if (!flag) throw new DBException(DBError, "DB setup error");

            return result;
        }

        /// <summary>
        /// Function to get DatabaseInfo from Database
        /// </summary>
        /// <returns></returns>
        internal async Task<DatabaseInfo> LoadDatabase()
        {
            // Name is always set; Tables is assigned only when the script parsed without error,
            // otherwise it keeps DatabaseInfo's initial value.
            var retVal = new DatabaseInfo();
            retVal.Name = DataBaseName;

            Dictionary<string, DatabaseTable> tablesDict = new Dictionary<string, DatabaseTable>();
            bool hasError = false;
            try
            {
                // The script is read line by line, so every statement must fit on one line;
                // multi-line statements are matched only by their first line.
                var sqlText = await GetFileContents(DataBaseName);
                if (!string.IsNullOrEmpty(sqlText))
                {
                    using (StringReader sr = new StringReader(sqlText))
                    {
                        string tableName = string.Empty;
                        string line;

                        while ((line = sr.ReadLine()) != null)
                        {
                            // Lower-casing is only for matching and for the table name; the
                            // original line is stored, so the SQL keeps its casing.
                            var name = line.ToLower();
                            if (name.StartsWith("create table"))
                            {
                                // The name is the third space-separated token: "CREATE TABLE book
                                // (id INT)" gives "book"; a doubled space or "IF NOT EXISTS" would
                                // give an empty string or "if" instead.
                                string[] s = name.Split(' ');
                                tableName = s[2];
                                DatabaseTable table = new DatabaseTable();
                                table.Name = tableName;
                                table.SQL = line;
                                // A second CREATE TABLE with the same name replaces the earlier
                                // entry, dropping its indexes and inserts.
                                tablesDict[tableName] = table;
                            }
                            else if (name.StartsWith("create index"))
                            {
                                // Index and insert lines belong to the most recent CREATE TABLE;
                                // one that comes before any table looks up an empty name, throws
                                // KeyNotFoundException and lands in the catch below.
                                tablesDict[tableName].Indexes.Add(line);
                            }
                            else if (name.StartsWith("insert into"))
                            {
                                tablesDict[tableName].Inserts.Add(line);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any read or parse error is logged and the store is removed from
                // DataStoreManager, rather than passing a partial table list to setup.
                hasError = true;
                Misc.LoggerFactory.Logger.LogError(e);
            }
            finally
            {
                if (hasError)
                {
                    DataStoreManager.Instance.RemoveDataStore(_dataStoreType);
                }
                else
                {
                    retVal.Tables = tablesDict.Values.ToList();
                }
            }
            return retVal;
        }

        internal async Task<bool> SetupDatabase()
        {
            // Only a new store is built; an existing store returns true without checking its
            // schema.
            if (_dataStore.IsNew())
            {
                DatabaseInfo db = await LoadDatabase();
                // createdTablesCount counts tables that exist after the loop, whether created now
                // or already present.
                int tablesCount,createdTablesCount = 0;
                tablesCount = db.Tables.Count;
                if (tablesCount > 0)
                {
                    using (var conn = new SQLite.SQLiteConnection(ConnectionString,false))
                    {
                        // One transaction covers all tables, so a failed run leaves no partial
                        // schema committed.
                        conn.BeginTransaction();
                        foreach (var tbl in db.Tables)
                        {
                            // A table that already exists is counted, but its indexes and inserts
                            // are not run again.
                            var isTableExist = _dataStore.TableExists(conn, tbl.Name);
                            // If CreateTable returns false the table is not counted and its
                            // indexes and inserts are skipped, which forces the rollback below.
                            if (!isTableExist && _dataStore.CreateTable(conn, tbl.SQL))
                            {
                                if(tbl.Indexes.Any())
                                {
                                    // Results of index and insert statements are not checked; only
                                    // table creation affects the count.
                                    _dataStore.ExecuteNonQuery(conn, tbl.Indexes);
                                }
                                if (tbl.Inserts.Any())
                                {
                                    _dataStore.ExecuteNonQuery(conn, tbl.Inserts);
                                }
                                isTableExist = true;
                            }
                            if(isTableExist)
                            {
                                createdTablesCount++;
                            }            
                        }
                        // For example, a script with 5 tables where 4 end up existing gives 4 !=
                        // 5: the transaction is rolled back and InitializeStore throws "DB setup
                        // error".
                        if (createdTablesCount != tablesCount)
                        {
                            conn.Rollback();
                            return false;
                        }
                        conn.Commit();
                    }
                    // Returns true only when every table was created or already existed.
                    return true;
                }
                else
                {
                    // Reached for an empty script or after a load error; both counters are 0 here,
                    // so this returns true and initialization goes on without a schema.
                    Misc.LoggerFactory.Logger.LogError("There are no tables for " + _dataStore);
                    return tablesCount == createdTablesCount;
                }
            }
            return true;
        }

        #region Private Methods

        /// <summary>
        /// sqlPath is empty, so Path.Combine yields a relative path such as
        /// "SQLScripts/BookMetadata.sql", read through the storage wrapper's GetSqlText.
        /// </summary>
        private async Task<string> GetFileContents(string dbName)
        {
            var sqlPath = "";
            string sqlFilePath = Path.Combine(sqlPath, "SQLScripts", dbName+".sql"); // FILE PATH
            var sqlContents = await Misc.WindowsStorageWrapperFactory.GetWrapper().GetSqlText(sqlFilePath);
            return sqlContents;
        }

        #endregion Private Methods
    }
}

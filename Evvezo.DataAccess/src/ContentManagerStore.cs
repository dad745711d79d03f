/*
 * Wraps a SQLite content database behind one shared instance, giving typed create, load, update
 * and delete calls for activities, terms, content, product licenses and the tables that link them.
 * InitializeStore must succeed first: it runs the base setup, then builds one DynamicModel per
 * table from the base store's connection string and database, and all other table work goes
 * through those models. Most methods first check the inherited _dataStore and throw DBException
 * when it is null. Rows read back are wrapped one at a time in DAO objects and returned as lists
 * or observable collections, and each delete method reports true only when at least one row was
 * removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Massive.SQLite;

using Evvezo.DataAccess.ContentManager;

namespace Evvezo.DataAccess { 
	/// <summary>
	/// Data store bound to the ContentManager store type; it holds one DynamicModel per table, and
	/// those models stay null until InitializeStore has run to its end.
	/// </summary>
	public class ContentManagerStore : DataStoreBase {
		protected ContentManagerStore () : base(DataStoreTypes.ContentManager) {
		}
		/// <summary>
		/// Shared instance that callers use. The constructor is protected, so other code can only
		/// subclass the store and cannot create a separate one.
		/// </summary>
		public static ContentManagerStore Instance = new ContentManagerStore ();

		private const string _sqlUpdateInstalledStatusToActive = "update content set status = @0 where status = @1 ";

		private static string _connString;

		/// <summary>
		/// Gives out the underlying store that the table models were built from.
		/// </summary>
		public IDataStore GetDataStore() {
			return _dataStore;
		}

		public DynamicModel ActivityTable {
			get;
			private set;
		}
		public DynamicModel ActivityContentTable {
			get;
			private set;
		}
		public DynamicModel AppContentAvTable {
			get;
			private set;
		}
		public DynamicModel ContentTable {
			get;
			private set;
		}
		public DynamicModel ProductLicenseTable {
			get;
			private set;
		}
		public DynamicModel TermTable {
			get;
			private set;
		}
		public DynamicModel TermActivityTable {
			get;
			private set;
		}
		public DynamicModel AppContentTable {
			get;
			private set;
		}
		
		/// <summary>
		/// Returns false and leaves every table property unset when the base initialisation fails.
		/// Callers must therefore check the result before using any table method.
		/// </summary>
		public override async Task<bool> InitializeStore() {
			bool b = await base.InitializeStore();
			if (!b) {
				return false; 
			}
		
			string connectionString = _dataStore.ConnectionString;
			
			// Stores the connection string in a static field, so it is shared across all instances
			// of this type.
			ContentManagerStore._connString = connectionString;
		
			// Each model is bound to one table with "id" as its primary key. This is what lets
			// Delete(id) and Update(fields, id) below address a row by its id.
			ActivityTable = new DynamicModel(connectionString, _dataStore.Database,
				tableName: "activity", primaryKeyField: "id");
			ActivityContentTable = new DynamicModel(connectionString, _dataStore.Database,
				tableName: "activity_content", primaryKeyField: "id");
			AppContentAvTable = new DynamicModel(connectionString, _dataStore.Database,
				tableName: "app_content_av", primaryKeyField: "id");
			AppContentTable = new DynamicModel(connectionString, _dataStore.Database,
				tableName: "app_content", primaryKeyField: "id");
			ContentTable = new DynamicModel(connectionString, _dataStore.Database,
				tableName: "content", primaryKeyField: "id");
			ProductLicenseTable = new DynamicModel(connectionString, _dataStore.Database,
				tableName: "product_license", primaryKeyField: "id");
			TermTable = new DynamicModel(connectionString, _dataStore.Database,
				tableName: "term", primaryKeyField: "id");
			TermActivityTable = new DynamicModel(connectionString, _dataStore.Database,
				tableName: "term_activity", primaryKeyField: "id");
			return true;
		}

		/// <summary>
		/// Adds one attribute row (a name and value pair) for an app content id. GetBookAttribute
		/// reads these rows back by the same pair of keys.
		/// </summary>
		public int CreateAppContentAvDAO(String attribute_name,
			String attribute_value,
			int app_content_id) {
			if (_dataStore == null) {
				throw new DBException (DBException.DBError, "dataStore is null");
			}
			// The anonymous object's property names become the column names of the insert, so they
			// must match the app_content_av columns exactly.
			var item = new { attribute_name, attribute_value, app_content_id };

			int rowInserted = AppContentAvTable.Insert (item);

			return rowInserted;
		}
		
		// ********************* Update DB Book Status *******************
		
		public bool UpdateBookStatusOnAppUpgrade () {
			if (_dataStore == null) {
				throw new DBException (DBException.DBError, "dataStore is null");
			}
			//Note: Since we don't want to bulk update all the installed content set status = "active" where status = "installed"; we are going in 3 steps
			//Update "active" to "test"
			//Update "installed" to "active"
			//Update "test" to "installed"
			ContentTable.Scalar(_sqlUpdateInstalledStatusToActive, "test", "active");
			// The three steps swap the two statuses rather than merging them. For example, rows
			// A=active and B=installed become A=test, then B=active, then A=installed. A single
			// direct update would leave no way to tell the old active rows apart. Rows that
			// already held "test" before the first step also end up as "installed".
			ContentTable.Scalar(_sqlUpdateInstalledStatusToActive, "active", "installed");
			ContentTable.Scalar(_sqlUpdateInstalledStatusToActive, "installed", "test");
			
			// Returns true whenever no exception is raised, whether or not any row changed.
			return true;
		}
		
		
		// ********************* ActivityContent *******************
		public System.Collections.ObjectModel.ObservableCollection<ActivityContentDAO> 
		LoadActivityContentDAOs() {
			if (_dataStore == null) {
				throw new DBException(DBException.DBError, "dataStore is null");
			}
			var rows = ActivityContentTable.All ();
			// ToList runs the query and builds every DAO at this point, before the collection is
			// created.
			var list = Enumerable.ToList(Enumerable.Select(rows, x => new ActivityContentDAO(x)));
			return new System.Collections.ObjectModel.ObservableCollection<ActivityContentDAO>(list);
		}
		public virtual int CreateActivityContentDAO(int activity_id,
		                                            int content_id) {
			if (_dataStore == null) {
				throw new DBException (DBException.DBError, "dataStore is null");
			}
			var dict = new { activity_id, content_id };
			int rowInserted = ActivityContentTable.Insert (dict);

			return rowInserted;
		}

		public bool DeleteActivityContentDAOByActivityId(int activity_id) {
			if (_dataStore == null) {
				throw new DBException (DBException.DBError, "dataStore is null");
			}
			// The key argument is null, so the WHERE clause alone picks the rows. Every link row
			// for the activity is removed, and the method returns false when none existed.
			var rowDeleted = ActivityContentTable.Delete(null, "WHERE activity_id=@0", activity_id );
			return rowDeleted > 0;
		}
		public bool DeleteActivityContentDAOByContentId(int content_id) {
			if (_dataStore == null) {
				throw new DBException (DBException.DBError, "dataStore is null");
			}
			// Removes all links to the content across every activity.
			var rowDeleted = ActivityContentTable.Delete(null, "WHERE content_id=@0", content_id );
			return rowDeleted > 0;
		}		
		public bool DeleteActivityContentDAO(int activity_id, int content_id)
		{
			if (_dataStore == null) {
				throw new DBException (DBException.DBError, "dataStore is null");
			}
			// Removes only the single activity and content pairing. Other links for either id are
			// kept.
			var rowDeleted = ActivityContentTable.Delete(null, "WHERE activity_id=@0 AND content_id=@1", activity_id, content_id );
			return rowDeleted > 0;
		}

		// ********************* Activity *************************
		public System.Collections.ObjectModel.ObservableCollection<ActivityDAO> 
		LoadActivityDAOs () {
			if (_dataStore == null) {
				throw new DBException (DBException.DBError, "dataStore is null");
			}
			var rows = ActivityTable.All ();
			// The lazy projection is enumerated by the ObservableCollection constructor, which
			// builds each ActivityDAO while copying.
			var list = Enumerable.Select(rows, x => new ActivityDAO(x));
			return new System.Collections.ObjectModel.ObservableCollection<ActivityDAO>(list);
		}
		public bool DeleteActivityDAO(int id) {
			if (_dataStore == null) {
				throw new DBException (DBException.DBError, "dataStore is null");
			}
			// Deletes by primary key. The result is false when no row has that id.
			var rowDeleted = ActivityTable.Delete (id);
			return rowDeleted > 0;
		}

		public virtual int CreateActivityDAO(string activity_name, long created_ts, long modified_ts, int is_deletable, int layout_position, int size) {
			if (_dataStore == null) {
				throw new DBException (DBException.DBError, "dataStore is null");
			}
			var obj = new { activity_name, created_ts, modified_ts, is_deletable, layout_position, size };
			int rowInserted = ActivityTable.Insert (obj);
			
			return rowInserted;
		}
		/// <summary>
		/// Overload that also writes a color column. The overload without color omits that column
		/// from the insert entirely.
		/// </summary>
		public virtual int CreateActivityDAO(string activity_name, string color, long created_ts, long modified_ts, int is_deletable, int layout_position, int size) {
			if (_dataStore == null) {
				throw new DBException (DBException.DBError, "dataStore is null");
			}
			var obj = new { activity_name, color, created_ts, modified_ts, is_deletable, layout_position, size };
			int rowInserted = ActivityTable.Insert (obj);
			
			return rowInserted;
		}
		
		public int UpdateActivityNameDAO(string activity_name, int id) {
			if (_dataStore == null) {
				throw new DBException (DBException.DBError, "dataStore is null");
			}
			var fields = new { activity_name };
			// Only activity_name is written, and the result is the number of rows updated, which
			// is 0 when the id does not exist.
			var rowsUpdated = ActivityTable.Update(fields, id);
			return rowsUpdated;
		}

		// ********************* Book Content *******************

		public virtual ContentDAO GetContentDAO(string productId)
		{
			if (_dataStore == null) {
				throw new DBException (DBException.DBError, "dataStore is null");
			}
			// Looks up content by its product_id string rather than by the numeric id, using the
			// first matching row.
			var row = ContentTable.Single(" product_id = @0", productId);
			ContentDAO fromDB = new ContentDAO(row);
			return fromDB;
		}

		public List<ContentDAO> LoadContentDAOs () {
			if (_dataStore == null) {
				throw new DBException (DBException.DBError, "dataStore is null");
			}
			var rows = ContentTable.All ();
			var list = Enumerable.Select(rows, x => new ContentDAO(x));
			return Enumerable.ToList(list);
		}
		public bool DeleteContentDAO(int id) {
			if (_dataStore == null) {
				throw new DBException (DBException.DBError, "dataStore is null");
			}
			var rowDeleted = ContentTable.Delete (id);
			return rowDeleted > 0;
		}
		
		public int UpdateContentDAOByProductID (string product_id, string fieldName, object fieldValue) {
			// The name must start with a letter or underscore and then use only letters, digits
			// and underscores. For example, "last_opened_ts" passes, while "status; drop" or
			// "1col" throw ArgumentException before any SQL is built.
			if (fieldName == null || !System.Text.RegularExpressions.Regex.IsMatch(fieldName, "^[A-Za-z_][A-Za-z0-9_]*$")) {
				throw new ArgumentException ("Invalid field name", "fieldName");
			}
			string sql = "update content set " + fieldName + " = @0 where product_id = @1";
			
			var rowsUpdated = ContentTable.Execute(sql, fieldValue, product_id);
			return rowsUpdated;
		}

		/// <summary>
		/// Unlike the other create methods, this one goes straight to ContentTable and does not
		/// check _dataStore first.
		/// </summary>
		public int CreateContentDAO(string name, int content_type_id, string format, string status, 
		                            string thumbnail_file_path, string thumbnail_dir_path, 
		                            string product_id, long created_ts, long modified_ts, 
									string kind, string old_product_id) {
			var dict = new { name, content_type_id, format, status, thumbnail_file_path, thumbnail_dir_path,
				product_id, created_ts, modified_ts, kind, old_product_id };
			int rowInserted = ContentTable.Insert(dict);

			return rowInserted;
		}
		
		public int UpdateContentLastOpenedTSDAO(int id, long last_opened_ts) {
			if (_dataStore == null) {
				throw new DBException (DBException.DBError, "dataStore is null");
			}
			var fields = new { last_opened_ts };
			// Only the last_opened_ts column is written for the row with this id.
			var rowsUpdated = ContentTable.Update(fields, id);
			return rowsUpdated;
		}

		public virtual String GetBookAttribute(String attribute_name, int app_content_id) {
			if (_dataStore == null) {
				throw new DBException (DBException.DBError, "dataStore is null");
			}
			// Scalar returns the first column of the first row, so if an attribute name appears
			// more than once, only one of its values is returned.
			var row = AppContentAvTable.Scalar("SELECT attribute_value from app_content_av WHERE app_content_id=@0 AND attribute_name=@1", app_content_id, attribute_name);
			// A missing attribute produces null, which becomes an empty string. Callers cannot
			// tell a missing attribute from one stored as empty.
			return (row ?? string.Empty).ToString ();
		}

		// ********************* Product License *******************
		public List<ProductLicenseDAO> LoadProductLicenseDAOs() {
			if (_dataStore == null) {
				throw new DBException (DBException.DBError, "dataStore is null");
			}
			// The DAO list is already materialised here, and the returned List is a second copy of
			// it.
			var rows = Enumerable.ToList(Enumerable.Select(ProductLicenseTable.All (), x => new ProductLicenseDAO(x)));
			return new List<ProductLicenseDAO>(rows);
		}
		public int CreateProductLicenseDAO(string product_id, string license_info, int license_update,
		                                   long created_ts, long modified_ts) {
			if (_dataStore == null) {
				throw new DBException (DBException.DBError, "dataStore is null");
			}
			var dict = new { product_id, license_info, license_update, created_ts, modified_ts };
			int rowInserted = ProductLicenseTable.Insert (dict);

			return rowInserted;
		}
		public int UpdateProductLicenseDAO(string product_id, string license_info, int license_update,
		                                   long created_ts, long modified_ts, int id) {
			if (_dataStore == null) {
				throw new DBException (DBException.DBError, "dataStore is null");
			}
			// Rewrites every column except id on the row chosen by id, including created_ts.
			var dict = new { product_id, license_info, license_update, created_ts, modified_ts };
			var rowsUpdated = ProductLicenseTable.Update(dict, id);
			return rowsUpdated;
		}

		public System.Collections.ObjectModel.ObservableCollection<ProductLicenseDAO> 
		FindProductLicenseDAOByProductId(string product_id) {
			if (_dataStore == null) {
				throw new DBException (DBException.DBError, "dataStore is null");
			}
			// Passes an empty order clause, a zero limit and all columns, so every license row for
			// the product is returned. A product can have more than one license row, which is why
			// this returns a collection.
			var rows = ProductLicenseTable.All (" product_id=@0", "", 0, "*", product_id);
			var list = Enumerable.ToList(Enumerable.Select(rows, x => new ProductLicenseDAO(x)));
			return new System.Collections.ObjectModel.ObservableCollection<ProductLicenseDAO>(list);
		}
		
		// ********************* Term Activity *******************
		public System.Collections.ObjectModel.ObservableCollection<TermActivityDAO> 
		LoadTermActivityDAOs () {
			if (_dataStore == null) {
				throw new DBException (DBException.DBError, "dataStore is null");
			}
			var list = Enumerable.ToList
			(Enumerable.Select(TermActivityTable.All (), x => new TermActivityDAO(x)));
			return new System.Collections.ObjectModel.ObservableCollection<TermActivityDAO>(list);
		}
		
		public virtual int CreateTermActivityDAO(int activity_id, int term_id) {
			if (_dataStore == null) {
				throw new DBException (DBException.DBError, "dataStore is null");
			}
			var dict = new { activity_id, term_id };
			int rowInserted = TermActivityTable.Insert (dict);

			return rowInserted;
		}
		public bool DeleteTermActivityDAOByTermId(int term_id) {
			if (_dataStore == null) {
				throw new DBException (DBException.DBError, "dataStore is null");
			}
			// Removes every activity link for the term. It returns false when the term had none.
			var rowDeleted = TermActivityTable.Delete(null, "where term_id=@0", term_id );
			return rowDeleted > 0;
		}
		public bool DeleteTermActivityDAOByActivityId(int activity_id) {
			if (_dataStore == null) {
				throw new DBException (DBException.DBError, "dataStore is null");
			}
			// Removes every term link for the activity. This is the term side's counterpart to
			// DeleteActivityContentDAOByActivityId.
			var rowDeleted = TermActivityTable.Delete(null, "where activity_id=@0", activity_id );
			return rowDeleted > 0;
		}	

		// ********************* Term ***************************	
		public System.Collections.ObjectModel.ObservableCollection<TermDAO> 
		LoadTermDAOs() {
			if (_dataStore == null) {
				throw new DBException (DBException.DBError, "dataStore is null");
			}

			var rows = TermTable.All ();
			// Builds one TermDAO per row of the term table.
			var list = Enumerable.ToList(Enumerable.Select(rows, x => new TermDAO(x)));
			return new System.Collections.ObjectModel.ObservableCollection<TermDAO>(list);
		}
		public bool DeleteTermDAO(int id) {
			if (_dataStore == null) {
				throw new DBException (DBException.DBError, "dataStore is null");
			}

			// Deletes only the term row. Link rows in term_activity are left as they are unless
			// DeleteTermActivityDAOByTermId is also called.
			var rowDeleted = TermTable.Delete (id);
			return rowDeleted > 0;
		}
		public virtual int CreateTermDAO(string term_name, string status, long created_ts, long modified_ts, int is_deletable) {
			if (_dataStore == null) {
				throw new DBException (DBException.DBError, "dataStore is null");
			}
			// The property names must match the term table's columns, since they become the
			// columns of the insert.
			var obj = new {term_name, status, created_ts, modified_ts, is_deletable};
			int rowInserted = TermTable.Insert (obj);

			return rowInserted;
		}
		public int UpdateTermNameDAO(string term_name, int id) {
			if (_dataStore == null) {
				throw new DBException (DBException.DBError, "dataStore is null");
			}
			var fields = new { term_name };
			// Only term_name is written, and the result is the number of rows updated.
			var rowsUpdated = TermTable.Update(fields, id);
			return rowsUpdated;
		}
	}
}

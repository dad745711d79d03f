/*
 * Holds one app record with an id, a name and two timestamps, filled through properties or copied
 * in one step from a dynamic object.
 */
namespace Evvezo.DataAccess.BookReader
{
    /// <summary>
    /// App : Data Access Object
    /// </summary>
    public class AppDAO
    {
        
        private long _id;
        private string _app_name;
        private long _created_ts;
        private long _modified_ts;

        public AppDAO()
        {
            
        }

		public AppDAO(dynamic o)
		{
			// A null id, created_ts or modified_ts becomes 0, while a null app_name stays null.
			_id = o.id ?? 0;
			_app_name = o.app_name;
			_created_ts = o.created_ts ?? 0;
			_modified_ts = o.modified_ts ?? 0;
		}


		/// <summary>
		/// The long field is read back narrowed to int.
		/// </summary>
		public int Id { get { return (int)_id; } set { _id = value; } }
		public string App_name { get { return _app_name; } set { _app_name = value; } }
		public long Created_ts { get { return _created_ts; } set { _created_ts = value; } }
		public long Modified_ts { get { return _modified_ts; } set { _modified_ts = value; } }
    }
}

/*
 * Holds one activity type record, filled only through its property setters after the parameterless
 * constructor; the id is stored as int, so reading it needs no narrowing.
 */
namespace Evvezo.DataAccess.ContentManager
{
	public class ActivityTypeDAO
	{
		public ActivityTypeDAO ()
		{
		}

		int _id;
		string _activity_type_name;
		long _created_ts;
		long _modified_ts;

		public int Id { get { return _id; } set { _id = value; } }
		public string Activity_type_name { get { return _activity_type_name; } set { _activity_type_name = value; } }
		public long Created_ts { get { return _created_ts; } set { _created_ts = value; } }
		public long Modified_ts { get { return _modified_ts; } set { _modified_ts = value; } }

	
	}
}

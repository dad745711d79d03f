/*
 * Holds one activity record as a mutable set of fields. The record is filled either through the
 * property setters after the parameterless constructor, or in one step from a dynamic object whose
 * member names match the field names. Numeric values are stored as long, and most of them are
 * narrowed to int when read. Created_ts and Modified_ts stay long on read.
 */
namespace Evvezo.DataAccess.ContentManager
{
	public class ActivityDAO
	{
		public ActivityDAO ()
		{
		}

		public ActivityDAO(dynamic data)
		{
			// The id has no null fallback, so a null id fails its conversion to long at run time.
			_id = data.id;
			_activity_name = data.activity_name;
			_status = data.status;
			_color = data.color;
			// Each ?? 0 stores a null numeric member as 0 rather than failing the conversion;
			// offset and the three strings get no such default.
			_activity_type_id = data.activity_type_id ?? 0;
			_activity_start_ts = data.activity_start_ts ?? 0;
			_activity_end_ts = data.activity_end_ts ?? 0;
			_created_ts = data.created_ts ?? 0;
			_modified_ts = data.modified_ts ?? 0;
			_is_deletable = data.is_deletable ?? 0;
			_offset = data.offset;
			_is_collapsed= data.is_collapsed ?? 0;
			_layout_position = data.layout_position ?? 0;
			_size = data.size ?? 0;
		}

		long _id;
		string  _activity_name;
		string  _status;
		string  _color;
		long  _activity_type_id;
		long  _activity_start_ts;
		long  _activity_end_ts;
		long  _created_ts;
		long  _modified_ts;
		long  _is_deletable;
		string  _offset;
		long  _is_collapsed;
		long  _layout_position;
		long  _size;

		/// <summary>
		/// The (int) cast narrows without a range check; in an unchecked context a stored
		/// 2,147,483,648 reads back as -2,147,483,648.
		/// </summary>
		public int Id { get { return (int)_id; } set { _id = value; } }
		public string Activity_name { get { return _activity_name; } set { _activity_name = value; } }
		public string Status { get { return _status; } set { _status = value; } }
		public string Color { get { return _color; } set { _color = value; } }
		public int Activity_type_id { get { return (int)_activity_type_id; } set { _activity_type_id = value; } }
		public int Activity_start_ts { get { return (int)_activity_start_ts; } set { _activity_start_ts = value; } }
		public int Activity_end_ts { get { return (int)_activity_end_ts; } set { _activity_end_ts = value; } }
		public long Created_ts { get { return _created_ts; } set { _created_ts = value; } }
		public long Modified_ts { get { return _modified_ts; } set { _modified_ts = value; } }
		public int Is_deletable { get { return (int)_is_deletable; } set { _is_deletable = value; } }
		public string Offset { get { return _offset; } set { _offset = value; } }
		public int Is_collapsed { get { return (int)_is_collapsed; } set { _is_collapsed = value; } }
		public int Layout_position { get { return (int)_layout_position; } set { _layout_position = value; } }
		public int Size { get { return (int)_size; } set { _size = value; } }

	}
}

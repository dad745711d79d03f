/*
 * Holds one bookmark record, built empty and filled by properties, or copied from a dynamic object
 * with members id, name, content_markup_id, created_ts and modified_ts.
 */
namespace Evvezo.DataAccess.BookReader
{
    /// <summary>
    /// Bookmark : Data Access Object
    /// </summary>
    public class BookmarkDAO
    {

        private long _id;
        private string _name;
        private long _content_markup_id;
        private long _created_ts;
        private long _modified_ts;

        public BookmarkDAO()
        {

        }

		public BookmarkDAO(dynamic o)
		{
			// Each numeric member falls back to 0 when null, but name is copied as is and may stay
			// null.
			_id = o.id ?? 0;
			_name = o.name;
			_content_markup_id = o.content_markup_id ?? 0;
			_created_ts = o.created_ts ?? 0;
			_modified_ts = o.modified_ts ?? 0;
		}

        /// <summary>
        /// Id and Content_markup_id expose their long fields as int.
        /// </summary>
        public int Id { get { return (int)_id; } set { _id = value; } }
        public string Name { get { return _name; } set { _name = value; } }
        public int Content_markup_id { get { return (int)_content_markup_id; } set { _content_markup_id = value; } }
        public long Created_ts { get { return _created_ts; } set { _created_ts = value; } }
        public long Modified_ts { get { return _modified_ts; } set { _modified_ts = value; } }
    }
}

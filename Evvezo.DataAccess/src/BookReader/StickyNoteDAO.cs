/*
 * Holds one sticky note: the markup id it belongs to, position strings, size, text, timestamps and
 * a type string. It can be built empty and filled through the properties, or filled in one step
 * from a dynamic object whose members have the same snake_case names.
 */
namespace Evvezo.DataAccess.BookReader
{
    public class StickyNoteDAO
    {
        private long _id;
        private long _content_markup_id;
        private string _left_position;
        private string _top_position;
        private long _width;
        private long _height;
        private string _text;
        private long _created_ts;
        private long _modified_ts;
        private string _note_type;
        public StickyNoteDAO()
        {

        }
        /// <summary>
        /// Members are read by name at runtime. A missing or null id, content markup id, width or
        /// height becomes 0 through ??, while strings are taken as they are and may stay null.
        /// </summary>
        public StickyNoteDAO(dynamic o)
        {
            _id = (long)(o.id ?? 0);
            _content_markup_id = (long)(o.content_markup_id ?? 0);
            _left_position = (string)o.left_position;
            _top_position = (string)o.top_position;
            _width = (long)(o.width ?? 0);
            _height = (long)(o.height ?? 0);
            _text = (string)o.text;
            // The two timestamps get no 0 fallback, so the source must give them as non-null
            // numbers.
            _created_ts = (long)o.created_ts;
            _modified_ts = (long)o.modified_ts;
            _note_type = (string)o.note_type;
        }
        /// <summary>
        /// Ids and sizes are stored as long but read back as int through an explicit cast, and the
        /// setters widen int to long.
        /// </summary>
        public int Id
        {
            get { return (int)_id; }
            set { _id = value; }
        }
        public int Content_markup_id
        {
            get { return (int)_content_markup_id; }
            set { _content_markup_id = value; }
        }
        public string Left_position
        {
            get { return _left_position; }
            set { _left_position = value; }
        }
        public string Top_position
        {
            get { return _top_position; }
            set { _top_position = value; }
        }
        public int Width
        {
            get { return (int)_width; }
            set { _width = value; }
        }
        public int Height
        {
            get { return (int)_height; }
            set { _height = value; }
        }
        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }
        public long Created_ts
        {
            get { return _created_ts; }
            set { _created_ts = value; }
        }
        public long Modified_ts
        {
            get { return _modified_ts; }
            set { _modified_ts = value; }
        }
        public string Note_type
        {
            get { return _note_type; }
            set { _note_type = value; }
        }
    }
}

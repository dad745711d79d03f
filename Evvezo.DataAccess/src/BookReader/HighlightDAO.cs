/*
 * Holds one highlight record as a plain data object, filled either through its setters or in one
 * step from a dynamic object whose member names match the fields. Id, markup id and type are
 * stored as long but read and written as int.
 */
using System;
using System.Dynamic;

namespace Evvezo.DataAccess.BookReader
{
    public class HighlightDAO
    {
        #region Instance Variables

        private long _id;
        private long _content_markup_id;
        private long _type;
        private String _text;
        private String _start_position;
        private String _end_position;
        private long _created_ts;
        private long _modified_ts;
        #endregion

        #region Constructors

        public HighlightDAO()
        {
            // this is the default constructor
        }

        /// <summary>
        /// A null id, content markup id, type or timestamp becomes 0, while the three strings stay
        /// null; a member that is missing from the object fails at binding instead of defaulting.
        /// </summary>
        public HighlightDAO(dynamic o)
        {
            _id = o.id ?? 0;
            _content_markup_id = o.content_markup_id ?? 0;
            _type = o.type ?? 0;
            _text = o.text;
            _start_position = o.start_position;
            _end_position = o.end_position;
            _created_ts = o.created_ts ?? 0;
            _modified_ts = o.modified_ts ?? 0;
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// The getter narrows the stored long with an int cast, so in an unchecked context
        /// 4294967297 reads back as 1; the setter widens an int, so nothing is lost on the way in.
        /// </summary>
        public int Id
        {
            get { return (int) _id; }
            set { _id = value; }
        }
        public int Content_markup_id
        {
            get { return (int) _content_markup_id; }
            set { _content_markup_id = value; }
        }
        public int Type
        {
            get { return (int) _type; }
            set { _type = value; }
        }
        public String Text
        {
            get { return _text; }
            set { _text = value; }
        }
        public String Start_position
        {
            get { return _start_position; }
            set { _start_position = value; }
        }
        public String End_position
        {
            get { return _end_position; }
            set { _end_position = value; }
        }
        /// <summary>
        /// Unlike the ids, both timestamps stay long on the way out, so large values are not cut.
        /// </summary>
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
        #endregion
    }
}

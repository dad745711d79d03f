/*
 * Holds one user comment record linked to a content id and a content page id, with a type id and
 * created and modified timestamps. It has only an empty constructor and plain get/set properties,
 * so every field starts at 0 or null until it is set.
 */
namespace Evvezo.DataAccess.Journal
{
    public class UgcDAO
    {
        private int _id;
        private int _content_id;
        private int _content_page_id;
        private string _comment;
        /// <summary>
        /// The timestamps are long while all ids here are int, which matches how
        /// JournalAssetWeblinkDAO exposes its own timestamps.
        /// </summary>
        private long _created_ts;
        private long _modified_ts;
        /// <summary>
        /// The default is 0 until it is set, and no setter here checks or limits the value it is
        /// given.
        /// </summary>
        private int _type_id;

        public UgcDAO()
        {
        }

        public int Id
        {
            get { return _id; }
            set
            {
                _id = value;
            }
        }

        public int Content_id
        {
            get { return _content_id; }
            set
            {
                _content_id = value;
            }
        }

        public int Content_page_id
        {
            get { return _content_page_id; }
            set
            {
                _content_page_id = value;
            }
        }

        public string Comment
        {
            get { return _comment; }
            set
            {
                _comment = value;
            }
        }

        public long Created_ts
        {
            get { return _created_ts; }
            set
            {
                _created_ts = value;
            }
        }

        public long Modified_ts
        {
            get { return _modified_ts; }
            set
            {
                _modified_ts = value;
            }
        }

        public int Type_id
        {
            get { return _type_id; }
            set
            {
                _type_id = value;
            }
        }
    }
}

/*
 * Plain record for a link. Id, content id, usage count and the active flag are stored as long but
 * exposed as int, while both timestamps stay long from field to property. String members are
 * stored exactly as assigned, null included.
 */
namespace Evvezo.DataAccess.BookReader
{
    public class LinksDAO
    {
        private long _id;
        private long _content_id;
        private string _uuid;
        private string _pages;
        private string _link_type;
        private long _usage_count;
        private long _active;
        private long _created_ts;
        private long _modified_ts;
        public int Id { get { return (int)_id; } set { _id = value; } }
        public int Content_id { get { return (int)_content_id; } set { _content_id = value; } }
        public string Uuid { get { return _uuid; } set { _uuid = value; } }
        public string Pages { get { return _pages; } set { _pages = value; } }
        public string Link_type { get { return _link_type; } set { _link_type = value; } }
        public int Usage_count { get { return (int)_usage_count; } set { _usage_count = value; } }
        /// <summary>
        /// Stored as a number, not a bool, so any integer is accepted. Reading it casts to int like
        /// the other int-typed properties.
        /// </summary>
        public int Active { get { return (int)_active; } set { _active = value; } }
        public long Created_ts { get { return _created_ts; } set { _created_ts = value; } }
        public long Modified_ts { get { return _modified_ts; } set { _modified_ts = value; } }
    }
}

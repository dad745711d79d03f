/*
 * Holds a link id and page number as plain data; values are stored as long but read through int
 * casts, so values outside the int range don't round-trip.
 */
namespace Evvezo.DataAccess.BookReader
{
    public class LinkPagesDAO
    {
        private long _id;
        private long _link_id;
        private long _page_nr;
        public int Id { get { return (int)_id; } set { _id = value; } }
        public int Link_id { get { return (int)_link_id; } set { _link_id = value; } }
        public int Page_nr { get { return (int)_page_nr; } set { _page_nr = value; } }
    }
}

/*
 * Carries a bookmark's display data (name, page index, markup id, GUID and creation timestamp),
 * set and read only through properties because there is no constructor taking a dynamic source.
 */
namespace Evvezo.DataAccess.BookReader
{
    /// <summary>
    /// Bookmark : Data Access Object
    /// </summary>
    public class BookMarkDAOView
    {

        private string name;
        private long pageIndex;
        private long contentMarkupId;
        private string bookmarkGUID;
        private long createdTimestamp;

        public BookMarkDAOView()
        {

        }

        /// <summary>
        /// PageIndex and ContentMarkupId are stored as long but exposed as int, so the getter
        /// narrows the value and the setter widens it back.
        /// </summary>
        public int PageIndex { get { return (int)pageIndex; } set { pageIndex = value; } }
        public string Name { get { return name; } set { name = value; } }
        public string BookmarkGUID { get { return bookmarkGUID; } set { bookmarkGUID = value; } }
        public int ContentMarkupId { get { return (int)contentMarkupId; } set { contentMarkupId = value; } }
        public long CreatedTimestamp { get { return createdTimestamp; } set { createdTimestamp = value; } }
    }
}

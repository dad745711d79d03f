/*
 * Plain data holder for one record pairing an integer hash with a book id and its own id; the
 * empty constructor sets nothing, so all three fields start at zero.
 */
namespace Evvezo.DataAccess.Journal
{
    public class ContentblocksHashesDAO
    {
        private int _id;
        private int _hash;
        private int _book_id;
        
        //Constructor
        public ContentblocksHashesDAO()
        {

        }

        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public int Hash
        {
            get { return _hash; }
            set { _hash = value; }
        }

        public int Book_id
        {
            get { return _book_id; }
            set { _book_id = value; }
        }

    }
}

/*
 * Stores a flashcards deck's product id and version, the last study mode value, chapter start page
 * and term id, and creation and modification timestamps. Each value has a private field with a
 * public property. Numeric fields are long, but all of them except the timestamps are narrowed to
 * int on read.
 */
namespace Evvezo.DataAccess.BookReader
{
    // Defines a flashcards deck, which consists of a term set from
    // a particular product version with various settings.
    public class FlashcardsDAO
    {
        long _id;
        /// <summary>
        /// The product id is kept as a string, while the product version is numeric.
        /// </summary>
        string _product_id;
        long _product_version;
        long _last_mode_value;
        long _last_chapter_start_page;
        long _last_term_id;
        long _created_ts;
        long _modified_ts;

        public FlashcardsDAO()
        {
        }
        
        /// <summary>
        /// Narrowing from long to int is unchecked, so a stored value such as 3000000000 would read
        /// back negative.
        /// </summary>
        public int Id
        {
            get { return (int)_id; }
            set { _id = value; }
        }

        public string Product_id
        {
            get { return _product_id; }
            set { _product_id = value; }
        }

        public int Product_version
        {
            get { return (int)_product_version; }
            set { _product_version = value; }
        }

        public int Last_mode_value
        {
            get { return (int)_last_mode_value; }
            set { _last_mode_value = value; }
        }

        public int Last_chapter_start_page
        {
            get { return (int)_last_chapter_start_page; }
            set { _last_chapter_start_page = value; }
        }

        public int Last_term_id
        {
            get { return (int)_last_term_id; }
            set { _last_term_id = value; }
        }

        /// <summary>
        /// The timestamps keep their full long range in both directions.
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
    }
}

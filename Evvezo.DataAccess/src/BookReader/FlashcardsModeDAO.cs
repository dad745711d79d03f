/*
 * Holds one study mode as a name paired with a numeric value, plus an id and a creation timestamp.
 * Id and value are narrowed from long to int on read.
 */
namespace Evvezo.DataAccess.BookReader
{
    // Flashcards mode defines the study mode for the flashcards deck.
    public class FlashcardsModeDAO
    {
        long _id;
        string _mode_name;
        long _mode_value;
        long _created_ts;

        public FlashcardsModeDAO()
        {
        }

        public int Id
        {
            get { return (int)_id; }
            set { _id = value; }
        }

        public string Mode_name
        {
            get { return _mode_name; }
            set { _mode_name = value; }
        }
        /// <summary>
        /// Read back as an int through an unchecked cast from the stored long.
        /// </summary>
        public int Mode_value
        {
            get { return (int)_mode_value; }
            set { _mode_value = value; }
        }
        public long Created_ts
        {
            get { return _created_ts; }
            set { _created_ts = value; }
        }
    }
}

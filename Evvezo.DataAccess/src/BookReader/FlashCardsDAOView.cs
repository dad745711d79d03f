/*
 * Holds one flashcard row, made up of its term, definition, rating name and a user-defined value,
 * as a mutable record. Numeric values are stored as long and exposed as int.
 */
namespace Evvezo.DataAccess.BookReader
{
    // This class is a database "view" of the flashcards fields.
    public class FlashCardsDAOView
    {
        long _id;
        string _term;
        long _user_defined;
        string _definition;
        string _rating_name;

        public FlashCardsDAOView()
        {
        }

        /// <summary>
        /// Casting from long is unchecked, so ids above int.MaxValue wrap to negative values on
        /// read.
        /// </summary>
        public int Id
        {
            get { return (int)_id; }
            set { _id = value; }
        }

        public string Term
        {
            get { return _term; }
            set { _term = value; }
        }

        public int User_defined
        {
            get { return (int)_user_defined; }
            set { _user_defined = value; }
        }
        public string Definition
        {
            get { return _definition; }
            set { _definition = value; }
        }
        
        public string Rating_name
        {
            get { return _rating_name; }
            set { _rating_name = value; }
        }
    }
}

using System;

namespace Evvezo.DataAccess.BookReader
{
    public class GlossaryPropertyDAO
    {
        /// <summary>
        /// Each value is held as a long; the public int properties below widen on set and narrow on
        /// read.
        /// </summary>
        private long _id;
        private long _term_id;
        private long _chapter_start_page;
        private long _rating_value;
        private long _mode_value;
        private long _first_prev_chapter_start_page;
        private long _first_prev_rating_value;
        private long _sec_prev_chapter_start_page;
        private long _sec_prev_rating_value;

        public int Id
        {
            // Convert.ToInt32 throws OverflowException when the stored long is outside the int
            // range, e.g. 3000000000 passed in through the dynamic constructor; values set through
            // the int setters always fit. Every property below reads its field the same way.
            get { return Convert.ToInt32(_id); }
            set { _id = value; }
        }
        public int Term_id
        {
            get { return Convert.ToInt32(_term_id); }
            set { _term_id = value; }
        }
        public int Chapter_start_page
        {
            get { return Convert.ToInt32(_chapter_start_page); }
            set { _chapter_start_page = value; }
        }
        public int Rating_value
        {
            get { return Convert.ToInt32(_rating_value); }
            set { _rating_value = value; }
        }
        public int Mode_value
        {
            get { return Convert.ToInt32(_mode_value); }
            set { _mode_value = value; }
        }
        public int First_prev_chapter_start_page
        {
            get { return Convert.ToInt32(_first_prev_chapter_start_page); }
            set { _first_prev_chapter_start_page = value; }
        }
        public int First_prev_rating_value
        {
            get { return Convert.ToInt32(_first_prev_rating_value); }
            set { _first_prev_rating_value = value; }
        }
        public int Sec_prev_chapter_start_page
        {
            get { return Convert.ToInt32(_sec_prev_chapter_start_page); }
            set { _sec_prev_chapter_start_page = value; }
        }
        public int Sec_prev_rating_value
        {
            get { return Convert.ToInt32(_sec_prev_rating_value); }
            set { _sec_prev_rating_value = value; }
        }

        /// <summary>
        /// Leaves every field at its default of 0.
        /// </summary>
        public GlossaryPropertyDAO() { }

        /// <summary>
        /// Members of o are bound by name at runtime, so a member that cannot be resolved or a
        /// value with no conversion to long fails at runtime rather than at compile time.
        /// </summary>
        public GlossaryPropertyDAO(dynamic o)
        {
            // A null member becomes 0, so id null gives Id 0 while id 42 gives Id 42; the same
            // rule applies to each following field.
            _id = o.id ?? 0;
            _term_id = o.term_id ?? 0;
            _chapter_start_page = o.chapter_start_page ?? 0;
            _rating_value = o.rating_value ?? 0;
            _mode_value = o.mode_value ?? 0;
            _first_prev_chapter_start_page = o.first_prev_chapter_start_page ?? 0;
            _first_prev_rating_value = o.first_prev_rating_value ?? 0;
            _sec_prev_chapter_start_page = o.sec_prev_chapter_start_page ?? 0;
            _sec_prev_rating_value = o.sec_prev_rating_value ?? 0;
        }
    }
}

/*
 * Holds one term value: its text, the id of the term type it belongs to, an ordering number, and
 * 64-bit created and modified timestamps. It is created empty and filled through setters, and
 * every property stores exactly what it is given.
 */
using System;

namespace Evvezo.DataAccess.ContentManager
{
    public class TermValueDAO
    {
        private int _id;
        private string _term_value;
        private int _term_type_id;
        /// <summary>
        /// This is the value's position among the values of its type, and nothing here enforces
        /// uniqueness or a range.
        /// </summary>
        private int _term_value_order;
        private Int64 _created_ts;
        private Int64 _modified_ts;
    
        
        public TermValueDAO()
        {
        }

        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string Term_value
        {
            get { return _term_value; }
            set { _term_value = value; }
        }

        public int Term_type_id
        {
            get { return _term_type_id; }
            set { _term_type_id = value; }
        }

        public int Term_value_order
        {
            get { return _term_value_order; }
            set { _term_value_order = value; }
        }

        public Int64 Created_ts
        {
            get { return _created_ts; }
            set { _created_ts = value; }
        }

        public Int64 Modified_ts
        {
            get { return _modified_ts; }
            set { _modified_ts = value; }
        }
    }
}

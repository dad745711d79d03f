/*
 * Holds one term type as an int id, its name, and created and modified timestamps as 64-bit
 * values. It has only a parameterless constructor, so callers fill it through the property
 * setters.
 */
using System;

namespace Evvezo.DataAccess.ContentManager
{
    public class TermTypeDAO
    {
        private int _id;
        private string _term_type_name;
        private Int64 _created_ts;
        private Int64 _modified_ts;

        public TermTypeDAO() { }

        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string Term_type_name
        {
            get { return _term_type_name; }
            set { _term_type_name = value; }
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

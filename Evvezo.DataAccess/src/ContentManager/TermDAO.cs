/*
 * Represents one term record, built either empty or from a dynamically typed source whose fields
 * are read by name at runtime. Numeric fields are kept as long internally, but most properties
 * expose them as int and cast on every read, while the two audit timestamps stay long. A known
 * placeholder name is replaced with localized text during construction only.
 */
namespace Evvezo.DataAccess.ContentManager
{
    public class TermDAO
    {
        private long _id;
        private string _term_name;
        private long _term_type_id;
        private long _term_value_id;
        private long _term_start_ts;
        private long _term_end_ts;
        private string _status;
        private string _short_description;
        private long _created_ts;
        private long _modified_ts;
        private long _is_deletable;

        public TermDAO()
        {
        }

        /// <summary>
        /// Fields using ?? turn a null source value into 0, but id has no default, so a null id
        /// cannot convert to long and throws at runtime.
        /// </summary>
        public TermDAO(dynamic x)
        {
            _created_ts = x.created_ts ?? 0;
            _id = x.id;
            _is_deletable = x.is_deletable ?? 0;
            _modified_ts = x.modified_ts ?? 0;
            _short_description = x.short_description;
            _status = x.status;
            _term_end_ts = x.term_end_ts ?? 0;
            _term_name = x.term_name;
            // The match is exact and case-sensitive, so any other name, including null, is kept as
            // read.
            if (_term_name == "Sample Term")
            {
                _term_name = AppResources.Localized.Strings.SampleTermText;
            }
                
            _term_start_ts = x.term_start_ts ?? 0;
            _term_type_id = x.term_type_id ?? 0;
            _term_value_id = x.term_value_id ?? 0;
        }

        public int Id
        {
            // In the default unchecked context this cast wraps values past int.MaxValue, so
            // 2147483648 reads back as -2147483648; the other int properties behave the same way.
            get { return (int)_id; }
            set { _id = value; }
        }

        public string Term_name
        {
            get { return _term_name; }
            set { _term_name = value; }
        }

        public int Term_type_id
        {
            get { return (int)_term_type_id; }
            set { _term_type_id = value; }
        }

        public int Term_value_id
        {
            get { return (int)_term_value_id; }
            set { _term_value_id = value; }
        }

        public int Term_start_ts
        {
            get { return (int)_term_start_ts; }
            set { _term_start_ts = value; }
        }

        public int Term_end_ts
        {
            get { return (int)_term_end_ts; }
            set { _term_end_ts = value; }
        }

        public string Status
        {
            get { return _status; }
            set { _status = value; }
        }

        public string Short_description
        {
            get { return _short_description; }
            set { _short_description = value; }
        }

        /// <summary>
        /// Unlike the int timestamps above, the created and modified times are returned at full
        /// long width with no cast.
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

        public int Is_deletable
        {
            get { return (int)_is_deletable; }
            set { _is_deletable = value; }
        }
    }
}

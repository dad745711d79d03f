/*
 * Holds one Ugc type record in memory (an id, a name, a numeric value and created and modified
 * timestamps), set either one property at a time or all at once from a dynamic row.
 */
namespace Evvezo.DataAccess.Journal
{
    public class UgcTypeDAO
    {
        private long _id;

        private string _ugc_type_name;

        private long _ugc_type_value;

        private long _created_ts;

        private long _modified_ts;

        public UgcTypeDAO()
        {
        }

        /// <summary>
        /// Fields are bound by member name at runtime. The row must expose id, ugc_type_name,
        /// ugc_type_value, created_ts and modified_ts, with values convertible to the field types.
        /// </summary>
        public UgcTypeDAO(dynamic o)
        {
            _id = o.id;
            _ugc_type_name = o.ugc_type_name;
            _ugc_type_value = o.ugc_type_value;
            _created_ts = o.created_ts;
            _modified_ts = o.modified_ts;
        }

        /// <summary>
        /// The field holds a long but the getter returns int, so values outside the int range are
        /// narrowed on read. Ugc_type_value works the same way.
        /// </summary>
        public int Id { get { return (int)_id; } set { _id = value; } }

        public string Ugc_type_name { get { return _ugc_type_name; } set { _ugc_type_name = value; } }

        public int Ugc_type_value { get { return (int)_ugc_type_value; } set { _ugc_type_value = value; } }

        public long Created_ts { get { return _created_ts; } set { _created_ts = value; } }

        public long Modified_ts { get { return _modified_ts; } set { _modified_ts = value; } }
    }
}

namespace Evvezo.DataAccess.BookReader
{
    public class AnchorTermDAO
    {
        private long _id;
        private string _entity_guid;
        private string _term_name;
        private long _created_ts;
        private long _modified_ts;
        private string _product_id;
        private long _product_version;
        private string _pronunciation_url;
        private long _source_type;
        private string _section_name;
        private long _term_type;
        private string _page_label_range;
        private string _term_region;
        private long _status;
        private long _version;
        private long _user_id;

        public AnchorTermDAO()
        {
            // Default constructor
        }

        /// <summary>
        /// Copies each column from a row object whose members are resolved at run time. Numeric
        /// columns that use ?? fall back to 0 when the value is null. CreatedTs and ModifiedTs have
        /// no fallback, so the row must supply them as values convertible to long.
        /// </summary>
        public AnchorTermDAO(dynamic o)
        {
            _id = o.id ?? 0;
            _entity_guid = o.entity_guid;
            _term_name = o.term_name;
            _created_ts = o.created_ts;
            _modified_ts = o.modified_ts;
            _product_id = o.product_id;
            _product_version = o.product_version ?? 0;
            _pronunciation_url = o.pronunciation_url;
            _source_type = o.source_type ?? 0;
            _section_name = o.section_name;
            _term_type = o.term_type ?? 0;
            _page_label_range = o.page_label_range ;
            _term_region = o.term_region;
            _status = o.status ?? 0;
            _version = o.version ?? 0;
            _user_id = o.user_id ?? 0;
        }

        /// <summary>
        /// The getter narrows the stored long to int with a cast. In an unchecked context, values
        /// above int.MaxValue wrap around, so 2147483648 reads back as -2147483648. The setter
        /// widens the int back to long. ProductVersion, SourceType, TermType, Status, Version and
        /// UserId follow the same pattern.
        /// </summary>
        public int Id { get { return (int) _id; } set{_id = value; } }
        public string EntityGuid { get { return _entity_guid; } set{_entity_guid = value; } }
        public string TermName { get { return _term_name; } set{_term_name = value; } }
        /// <summary>
        /// The two timestamps keep their full long range, unlike the int-typed numeric properties.
        /// </summary>
        public long CreatedTs { get { return _created_ts; } set{_created_ts = value; } }
        public long ModifiedTs { get { return _modified_ts; } set{_modified_ts = value; } }
        public string ProductId { get { return _product_id; } set{_product_id = value; } }
        public int ProductVersion { get { return (int) _product_version; } set{_product_version = value; } }
        public string PronunciationUrl { get { return _pronunciation_url; } set{_pronunciation_url = value; } }
        public int SourceType { get { return (int) _source_type; } set{_source_type = value; } }
        public string SectionName { get { return _section_name; } set{_section_name = value; } }
        public int TermType { get { return (int) _term_type; } set{_term_type = value; } }
        public string PageLabelRange { get { return _page_label_range; } set{_page_label_range = value; } }
        public string TermRegion { get { return _term_region; } set{_term_region = value; } }
        public int Status { get { return (int) _status; } set{_status = value; } }
        public int Version { get { return (int) _version; } set{_version = value; } }
        public int UserId { get { return (int) _user_id; } set { _user_id = value; } }
    }
}

/*
 * Record for a media link that can be filled property by property or in one step from a dynamic
 * object whose members use the snake_case field names.
 */
namespace Evvezo.DataAccess.BookReader
{
    public class MediaLinkDAO
    {

        public MediaLinkDAO()
        {}

        /// <summary>
        /// Each numeric member falls back to 0 when null through ??. Otherwise its run-time value
        /// must convert to long, or the assignment fails at run time. String members are copied as
        /// they are, so a null title or target stays null.
        /// </summary>
        public MediaLinkDAO(dynamic o)
        {

            _id = o.id ?? 0;
            _asset_type = o.asset_type;
            _target = o.target;
            _created_ts = o.created_ts ?? 0;
            _modified_ts = o.modified_ts ?? 0;
            _term_id = o.term_id ?? 0;
            _title = o.title;
        }


        private long _id;
        private string _asset_type;
        private string _target;
        private long _created_ts;
        private long _modified_ts;
        private long _term_id;
        private string _title;
        /// <summary>
        /// Id and TermId cast the stored long back to int, while CreatedTs and ModifiedTs return
        /// the full long.
        /// </summary>
        public int Id { get { return (int)_id; } set { _id = value; } }
        public string AssetType { get { return _asset_type; } set { _asset_type = value; } }
        public string Target { get { return _target; } set { _target = value; } }
        public long CreatedTs { get { return _created_ts; } set { _created_ts = value; } }
        public long ModifiedTs { get { return _modified_ts; } set { _modified_ts = value; } }
        public int TermId { get { return (int)_term_id; } set { _term_id = value; } }
        public string Title { get { return _title; } set { _title = value; } }
    }
}

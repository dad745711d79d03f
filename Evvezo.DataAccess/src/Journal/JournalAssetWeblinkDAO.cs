/*
 * Holds one row of weblink data tied to a journal asset: an id, the owning asset id, an annotation
 * type, a closing user, title, description, url, image path and two timestamps. It can be built
 * empty and filled through its setters, or filled in one step from a dynamic object whose members
 * are read by name at runtime. Ids are stored as long but exposed as int, while both timestamps
 * stay long end to end.
 */
namespace Evvezo.DataAccess.Journal
{
    public class JournalAssetWeblinkDAO
    {
        /// <summary>
        /// The id fields are long so that the dynamic constructor can take wide numeric values, but
        /// every property over them reads and writes int.
        /// </summary>
        private long _id;
        private long _journal_asset_id;
        private string _annotation_type;
        private long _closed_by_user;
        private string _title;
        private string _description;
        private string _url;
        private string _image_path;
        private long _created_ts;
        private long _modified_ts;

        public JournalAssetWeblinkDAO()
        {

        }
        
        /// <summary>
        /// Members are bound at runtime by name, so o must expose each of them, and each value must
        /// convert to the field's type. Only the three id members fall back to 0 on null, so a null
        /// title or url stays null.
        /// </summary>
        public JournalAssetWeblinkDAO(dynamic o)
        {
            _id = o.id ?? 0;
            _journal_asset_id = o.journal_asset_id ?? 0;
            _annotation_type = o.annotation_type;
            _closed_by_user = o.closed_by_user ?? 0;
            _title = o.title;
            _description = o.description;
            _url = o.url;
            _image_path = o.image_path;
            // Unlike the ids, the timestamps have no null fallback, so a null created_ts or
            // modified_ts here fails the conversion to long.
            _created_ts = o.created_ts;
            _modified_ts = o.modified_ts;
        }

        public int Id 
        {
            get
            {
                // The getter casts long to int, so a stored value above int.MaxValue comes back
                // with its high bits dropped. For example, 4294967297 reads as 1.
                return (int)_id;
            }
            set
            {
                // The int value widens to long with no loss, so a value set here always reads back
                // unchanged.
                _id = value;
            }
        }

        public int Journal_asset_id 
        {
            get
            {
                return (int)_journal_asset_id;
            }
            set
            {
                _journal_asset_id = value;
            }
        }

        public string Annotation_type 
        {
            get
            {
                return _annotation_type;
            }
            set
            {
                _annotation_type = value;
            }
        }

        public int Closed_by_user 
        {
            get
            {
                return (int)_closed_by_user;
            }
            set
            {
                _closed_by_user = value;
            }
        }

        public string Title 
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
            }
        }

        public string Description 
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
            }
        }

        public string Url 
        {
            get
            {
                return _url;
            }
            set
            {
                _url= value;
            }
        }

        public string Image_path 
        {
            get
            {
                return _image_path;
            }
            set
            {
                _image_path = value;
            }
        }

        public long Created_ts 
        {
            get
            {
                return _created_ts;
            }
            set
            {
                _created_ts= value;
            }
        }

        public long Modified_ts 
        {
            get
            {
                return _modified_ts;
            }
            set
            {
                _modified_ts = value;
            }
        }
    }
}

/*
 * Maps one name/value property row tied to a media link. Values are stored as 64-bit fields and
 * exposed partly as Int32.
 */
using System;


namespace Evvezo.DataAccess.BookReader
{
    public class MediaLinkPropertiesDAO
    {
        private Int64 _id;
        private String _name;
        private String _value;
        private Int64 _created_ts;
        private Int64 _modified_ts;
        private Int64 _media_link_id;

        // creates a default DAO

        public MediaLinkPropertiesDAO()
        {
        }

        /// <summary>
        /// Reads members from a dynamic object by name at runtime. A null id or media_link_id
        /// becomes 0. The other members are converted implicitly to their field types.
        /// </summary>
        public MediaLinkPropertiesDAO(dynamic o)
        {
            _id = (long)(o.id ?? 0);
            _name = o.name;
            _value = o.value;
            _created_ts = o.created_ts;
            _modified_ts = o.modified_ts;
            _media_link_id = (long)(o.media_link_id ?? 0);
        }

        public int Id
        {
            // The stored 64-bit id is narrowed on read, so only values within the Int32 range come
            // back unchanged.
            get { return (Int32)_id; }
            set { _id = value; }
        }

        public String Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public String Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public Int64 CreatedTs
        {
            get { return _created_ts; }
            set { _created_ts = value; }
        }

        public Int64 ModifiedTs
        {
            get { return _modified_ts; }
            set { _modified_ts = value; }
        }

        public Int32 MediaLinkId
        {
            get { return (Int32)_media_link_id; }
            set { _media_link_id = value; }
        }
    }
}

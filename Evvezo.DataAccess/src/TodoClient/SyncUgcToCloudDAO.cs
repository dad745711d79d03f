/*
 * Holds one record of an entity, with its guid, content, type, product and sync status. It can be
 * built empty for a mapper to fill, or from a dynamic row whose members are read by name at run
 * time.
 */
using SQLite;

namespace Evvezo.DataAccess.TodoClient
{
    public class SyncUgcToCloudDAO
    {
        private long _id;
        private string _entity_guid;
        private string _entity;
        private string _entity_type;
        private string _product_id;
        private long _sync_status;



        public SyncUgcToCloudDAO()
        {

        }
        /// <summary>
        /// Member lookups bind at run time; a null id or sync_status becomes 0 through ??, while
        /// the string fields stay null.
        /// </summary>
        public SyncUgcToCloudDAO(dynamic o)
        {
            this._id = o.id ?? 0;
            // Goes through the property setters, while the other fields are assigned directly;
            // both store the same value.
            this.Entity_guid = o.entity_guid;
            this.Entity = o.entity;
            this._entity_type = o.entity_type;
            this._product_id = o.product_id;
            this._sync_status = o.sync_status ?? 0;
        }
        
        public  int Id
        {
            // The field is a long but the property is an int, so the explicit cast truncates
            // values outside the int range in an unchecked context.
            get { return (int)_id; }
            set { _id = value; }
        }

        public  string Entity_guid
        {
            get { return this._entity_guid; }
            set { this._entity_guid = value; }
        }
        public  string Entity
        {
            get { return this._entity; }
            set { this._entity = value; }
        }

        public  string Entity_type
        {
            get { return this._entity_type; }
            set { this._entity_type = value; }
        }
        public  string Product_id
        {
            get { return this._product_id; }
            set { this._product_id = value; }
        }

        public int Sync_status
        {
            get { return (int)_sync_status; }
            set { _sync_status = value; }
        }


    }

}

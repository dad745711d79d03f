/*
 * Holds one item of the cloud's reply to a sync push: the entity's guid, the version the cloud
 * assigned to it and an error code, all read from a dynamic JSON item.
 */
using System;

namespace Evvezo.ContentDelivery.Sync.Push.Dto
{
    public class SyncPushResponseObject
    {
        private String _entityGuid;
        private int _version;
        private int _error;


        /// <summary>
        /// Each cast runs on a dynamic value, so a field that cannot be cast makes the constructor
        /// throw; the push service catches that, logs it and skips the item.
        /// </summary>
        public SyncPushResponseObject(dynamic jsonObject)
        {

            _entityGuid = (String)jsonObject.entityGuid;
            _version = (int)jsonObject.version;
            _error = (int)jsonObject.error;
            
        }

        public String EntityGuid
        {
            get { return _entityGuid; }
            set { _entityGuid = value; }
        }

        public int Version
        {
            get { return this._version; }
            set { _version = value; }
        }

        public int Error
        {
            get { return _error; }
            set { _error = value; }
        }

        public override String ToString()
        {
            String str = String.Format("SyncPushResponseObject [entityGuid={0} version={1} error={2}]", EntityGuid, Version, Error);
            return str;
        }
    }
}

/*
 * Carries one piece of user content queued for cloud sync: its guid, raw entity text, content
 * type, product and sync status. It also produces the JSON sent for it in a push.
 */
using Newtonsoft.Json;
using System;

namespace Evvezo.ContentDelivery.Sync
{
    public class SyncableUgcObject
    {
        /// <summary>
        /// Static, so one value is shared by every instance; setting the instance property changes
        /// it for all of them.
        /// </summary>
        private static long _serialVersionUID = 1L;
        private String _entityGuid;
        private String _entity;
        private Misc.Enumerations.UgcType _entityType;
        private String _productId;
        private SyncStatus _syncStatus;

        public SyncableUgcObject(String entityGuid, String entity, Misc.Enumerations.UgcType ugcType, String productId, SyncStatus syncStatus)
        {
            _entityGuid = entityGuid;
            _entity = entity;
            _entityType = ugcType;
            _productId = productId;
            _syncStatus = syncStatus;
        }

        public long SerialVersionUID
        {
            get { return _serialVersionUID; }
            set { _serialVersionUID = value; }
        }
        public String EntityGuid
        {
            get { return _entityGuid; }
            set { _entityGuid = value; }
        }
        public String Entity
        {
            get { return _entity; }
            set { _entity = value; }
        }
        public Misc.Enumerations.UgcType EntityType
        {
            get { return _entityType; }
            set { _entityType = value; }
        }
        public String ProductId
        {
            get { return _productId; }
            set { _productId = value; }
        }
        public SyncStatus SyncStatus
        {
            get { return _syncStatus; }
            set { _syncStatus = value; }
        }

        public override String ToString()
        {
            String str = String.Format("SyncUgcToCloud [entityGuid={0} entity={1}, entityType={2} productId={3} syncStatus={4}]",
                                _entityGuid,
                                _entity,
                                _entityType,
                                _productId,
                                _syncStatus);

            return str;
        }

        /// <summary>
        /// Serializes only the entity text, as a JSON string literal, not the whole object. An
        /// entity of {"a":1} is emitted as "{\"a\":1}", so each element of the pushed array is a
        /// string holding the entity, and the guid, type, product and status are not sent.
        /// </summary>
        public String ToJson()
        {
            String dtoJson = JsonConvert.SerializeObject(this._entity);

            return dtoJson;
        }
    }
}

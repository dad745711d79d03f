/*
 * Unpacks one dynamic sync payload into an entity kind, an entity guid, the converted entity body
 * and a user id. The type and the body are passed as text to SyncUtils helpers. Only UserId can be
 * written after construction.
 */
namespace Evvezo.ContentDelivery.Sync.Dto
{
    public class SyncEntityDtoMetadata
    {
        private Misc.Enumerations.UgcType _entityType;

        /// <summary>
        /// Holds whatever SyncUtils.GetPayload returns; member access on it is resolved at run
        /// time.
        /// </summary>
        private dynamic _syncEntityDto;

        public Misc.Enumerations.UgcType EntityType
        {
            get { return _entityType; }
        }

        public dynamic SyncEntityDto
        {
            get { return _syncEntityDto; }
        }

        public string EntityGuid 
        {
            get { return _entityGuid; }
        }

        public long UserId { get; set; }

        /// <summary>
        /// The constructor always replaces this empty default, because field initializers run
        /// before the constructor body.
        /// </summary>
        private string _entityGuid = string.Empty;

        public SyncEntityDtoMetadata(dynamic payload)
        {
            _entityType = SyncUtils.GetUgcTypeEnum(payload.entityType.ToString());
            _entityGuid = payload.entityGuid;
            _syncEntityDto = SyncUtils.GetPayload(payload.entity.ToString());
            UserId = payload.userId;
        }

        public override string ToString()
        {
            return "SyncEntitiesDtoMetadata [SyncEntityDto=" + SyncEntityDto + ", _entityType=" + EntityType + ", _entityGuid=" + EntityGuid + "]";
        }
    }
}

/*
 * Parses the dynamic content of a sync pull into a sync token, per-entity metadata and optional
 * user-info DTOs. Any entry whose construction throws is dropped; for a dropped entity, its guid
 * goes into FailedEntityGuids if it was read.
 */
using System;
using System.Collections.Generic;

namespace Evvezo.ContentDelivery.Sync.Dto
{
    public class SyncPullDto
    {
        string _syncToken = "";
        public string SyncToken
        {
            get
            {
                return _syncToken;
            }
        }
        List<SyncEntityDtoMetadata> _syncEntitiesDtoMetadata = new List<SyncEntityDtoMetadata>();
        public List<SyncEntityDtoMetadata> SyncEntitiesDtoMetadata
        {
            get
            {
                return _syncEntitiesDtoMetadata;
            }
        }

        List<SyncPubSubUserInfoDto> _syncPubSubUserInfos = new List<SyncPubSubUserInfoDto>();
		public List<SyncPubSubUserInfoDto> SyncPubSubUserInfos
		{
			get
			{
				return _syncPubSubUserInfos;
			}
		}

		public SyncPullDto(dynamic content)
        {
			_syncToken = content.syncToken;

			string entityGuid = string.Empty;

            foreach (dynamic entityMetadata in content.syncEntities)
            {
                try
                {
					entityGuid = entityMetadata.entityGuid;
					SyncEntitiesDtoMetadata.Add(new SyncEntityDtoMetadata(entityMetadata));
                }
                catch (Exception)
                {
					// The guid is read before SyncEntityDtoMetadata is built, so a failure inside
					// that constructor still records this entity's guid.
					if (!string.IsNullOrEmpty(entityGuid))
					{
						FailedEntityGuids.Add(entityGuid);
					}
                }
            }

			// Without userInfos the list stays empty.
			if (content.userInfos != null)
			{
				foreach (dynamic userInfo in content.userInfos)
				{
					try
					{
						SyncPubSubUserInfos.Add(new SyncPubSubUserInfoDto(userInfo));
					}
					catch (Exception)
					{
					}
				}
			}
        }

		/// <summary>
		/// Field initializers run before the constructor body, so this list already exists when the
		/// constructor adds to it, even though it is declared below.
		/// </summary>
		List<string> failedEntityGuids = new List<string>();
		public List<string> FailedEntityGuids
		{
			get
			{
				return failedEntityGuids;
			}
		}
    }
}

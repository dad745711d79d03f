/*
 * Decides, for one pulled sync entity, whether to insert it, update it or skip it, and leaves the
 * storage work for each entity type to subclasses. Handle looks up the stored content markup by
 * the entity's GUID. If none is found it calls Insert, if the incoming version is strictly higher
 * it calls Update, and otherwise it logs and skips.
 */
using System;
using Evvezo.DataAccess;
using Evvezo.DataAccess.BookReader;
using Misc;
using Evvezo.ContentDelivery.Sync.Dto;

namespace Evvezo.ContentDelivery.Sync.Pull.Handlers {
    public abstract class AbstractSyncPullHandler : SyncPullHandler {

        protected abstract bool Insert(SyncEntityDtoMetadata syncEntityDtoMetadata);

        protected abstract bool Update(ContentMarkupDAO contentMarkup, SyncEntityDtoMetadata syncEntityDtoMetadata);


        public bool Handle(SyncEntityDtoMetadata entityDtoMetadata) {
            bool retVal = false;
            try {
                ContentMarkupDAO markupDao = CustomDataStore.Instance.LoadContentMarkupDAOByGuid(entityDtoMetadata.EntityGuid);
                if (markupDao == null) {
                    retVal = Insert(entityDtoMetadata);
                } else {
                    int newVersion = entityDtoMetadata.SyncEntityDto.contentMarkup.version;
                    // Equal versions are skipped as well. With a stored version of 3, an incoming
                    // 3 is logged and returns false, while an incoming 4 goes to Update.
                    if (newVersion > markupDao.Version) {
                        retVal = Update(markupDao, entityDtoMetadata);
                    } else {
                        LoggerFactory.Logger.LogInfo(string.Format("SYNC: pull tries to bring entities with th wrong versions! ourVersion={0}, newVersion={1}", markupDao.Version, newVersion));
                    }
                }
            } catch (Exception) {
            }
            // Stays false for a skipped version and for any exception, because the empty catch
            // swallows it.
            return retVal;
        }
    }
}

/*
 * Fallback handler that stores nothing: Handle returns false for every entity.
 */
using Evvezo.ContentDelivery.Sync.Dto;

namespace Evvezo.ContentDelivery.Sync.Pull.Handlers
{
    class DefaultSyncPullHandler : SyncPullHandler
    {
        public bool Handle(SyncEntityDtoMetadata entityDtoMetadata)
        {
            return false;
        }
    }
}

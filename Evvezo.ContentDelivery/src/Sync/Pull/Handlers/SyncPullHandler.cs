/*
 * Contract for handlers that each take one pulled sync entity's metadata.
 */
using Evvezo.ContentDelivery.Sync.Dto;

namespace Evvezo.ContentDelivery.Sync.Pull.Handlers
{
    public interface SyncPullHandler
    {
        bool Handle(SyncEntityDtoMetadata entityDtoMetadata);
    }
}

/*
 * Sync states for a record; Undefined, declared first, is the default.
 */
namespace Evvezo.ContentDelivery.Sync
{
    public enum SyncStatus
    {
        Undefined,
        Initiated,
        Acknowledged,
        Reacknowledged,
        Deferred,
        Failed,
        Pending
    }
}

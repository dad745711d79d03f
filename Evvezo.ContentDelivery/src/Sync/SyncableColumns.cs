/*
 * Identifies syncable record columns; declaration order gives values zero through five.
 */
namespace Evvezo.ContentDelivery.Sync
{
    public enum SyncableColumns
    {
        IdColumn,
        EntityGuidColumn,
        EntityColumn,
        EntityTypeColumn,
        ProductIdColumn,
        SyncStatusColumn
    }
}

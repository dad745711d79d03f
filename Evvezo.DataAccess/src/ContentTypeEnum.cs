namespace Evvezo.DataAccess
{
    /// <summary>
    /// The content_type_id stored in the content rows of the ContentManager and BookReader stores.
    /// Values are persisted, so they must not change.
    /// </summary>
    public enum ContentTypeEnum
    {
        Book = 1
    }
}

namespace Evvezo.ContentDelivery.Sync.Dto
{
    /// <summary>
    /// Marks the user-content entities that sync pull builds from the server's JSON.
    /// </summary>
    public interface IUgcEntity
    {
    }
}

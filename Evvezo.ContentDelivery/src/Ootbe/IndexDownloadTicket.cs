namespace Evvezo.ContentDelivery.Ootbe
{
    /// <summary>
    /// Search index package of a book.
    /// </summary>
    public class IndexDownloadTicket : BaseDownloadTicket
    {
    }
}

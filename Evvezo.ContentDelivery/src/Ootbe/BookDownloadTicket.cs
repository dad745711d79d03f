namespace Evvezo.ContentDelivery.Ootbe
{
    /// <summary>
    /// Content package: the book's PDF and page thumbnails.
    /// </summary>
    public class BookDownloadTicket : BaseDownloadTicket
    {
    }
}

namespace Evvezo.ContentDelivery.Ootbe
{
    /// <summary>
    /// Enhanced content package of a book.
    /// </summary>
    public class ECDownloadTicket : BaseDownloadTicket
    {
    }
}

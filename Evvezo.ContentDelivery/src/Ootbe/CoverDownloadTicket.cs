namespace Evvezo.ContentDelivery.Ootbe
{
    /// <summary>
    /// Cover ("meta") package: thumbnail and snapshot. BookData holds the JSON the cover was
    /// announced with, if any.
    /// </summary>
    public class CoverDownloadTicket : BaseDownloadTicket
    {
        public string BookData { get; set; }
    }
}

namespace Evvezo.ContentDelivery.Ootbe
{
    /// <summary>
    /// One package to fetch and install: the product, the download address, the file name the
    /// package is saved under and the temporary folder it is unpacked into.
    /// </summary>
    public class BaseDownloadTicket
    {
        public string ProdId { get; set; }

        public string Package { get; set; }

        public string FileName { get; set; }

        public string Url { get; set; }

        public bool FromOotbe { get; set; }

        public int DLAttempts { get; set; }

        /// <summary>
        /// Built only from the fields that name the package, so the text stays the same for the
        /// life of the ticket whatever its attempt count.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}[ProdId={1}, Package={2}, FileName={3}, Url={4}, FromOotbe={5}]",
                GetType().Name, ProdId, Package, FileName, Url, FromOotbe);
        }
    }
}

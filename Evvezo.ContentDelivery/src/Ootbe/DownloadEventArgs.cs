using System;

namespace Evvezo.ContentDelivery.Ootbe
{
    /// <summary>
    /// Progress of one download: the object the download was started for (the product id) and
    /// the percentage done.
    /// </summary>
    public class DownloadEventArgs : EventArgs
    {
        public object Context { get; set; }

        public float Percent { get; set; }
    }
}

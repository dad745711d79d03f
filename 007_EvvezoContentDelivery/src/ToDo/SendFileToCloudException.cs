using System;

namespace Evvezo.ContentDelivery.ToDo
{
    /// <summary>
    /// Wraps another exception and exposes that exception's message.
    /// </summary>
    public sealed class SendFileToCloudException : Exception
    {
        private readonly Exception exch;

        public SendFileToCloudException(Exception exch)
        {
            this.exch = exch;
        }

        /// <summary>
        /// This hides the base Message rather than overriding it, so reading Message through an
        /// Exception reference gives the base text.
        /// </summary>
        public string Message
        {
            get { return exch.Message; }
        }
    }
}

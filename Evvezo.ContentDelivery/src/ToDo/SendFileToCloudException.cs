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
            : base(null, exch)
        {
            this.exch = exch;
        }

        /// <summary>
        /// This overrides the base Message, so reading Message through an
        /// Exception reference gives the wrapped exception's text.
        /// </summary>
        public override string Message
        {
            get { return exch.Message; }
        }
    }
}

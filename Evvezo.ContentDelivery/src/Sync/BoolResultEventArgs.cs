/*
 * Event arguments that carry one settable true/false outcome to handlers.
 */
namespace Evvezo.ContentDelivery.Sync
{
    using System;

    public class BoolResultEventArgs : EventArgs
    {
        public bool Result { get; set; }
    }
}

/*
 * Holds a token, secret, time and a timestamp-refused flag that only code in the same assembly can
 * set. The flag starts false.
 */
using System;

namespace Evvezo.ContentDelivery.Registration
{
    public sealed class OAthResult
    {
        public OAthResult()
        {
            TimeStampRefused = false;
        }
        public String Token { get; internal set; }
        public String Secret { get; internal set; } 
        public Int32 Time { get; internal set; }   
        public Boolean TimeStampRefused { get; internal set; }
    }
}

/*
 * Exception type with internal constructors, so only this assembly creates it, with an optional
 * message.
 */
using System;

namespace ReadiumBridge.Exceptions
{
    public class ReadiumNotFoundException : Exception
    {
        internal ReadiumNotFoundException()
        {
        }

        internal ReadiumNotFoundException(string message)
            : base(message)
        {
        }
    }
}

/*
 * Exception type with internal constructors, so only this assembly raises it, optionally with a
 * message.
 */
using System;

namespace ReadiumBridge.Exceptions
{
    public class NotInitializedException : Exception
    {
        internal NotInitializedException()
        {
        }

        internal NotInitializedException(string message)
            : base(message)
        {
        }
    }
}

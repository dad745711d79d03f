/*
 * Thrown when a JavaScript evaluation reports failure; only this assembly can construct it.
 */
using System;

namespace ReadiumBridge.Exceptions
{
    public class JsEvaluationException : Exception
    {
        internal JsEvaluationException()
        {
        }

        internal JsEvaluationException(string message)
            : base(message)
        {
        }
    }
}

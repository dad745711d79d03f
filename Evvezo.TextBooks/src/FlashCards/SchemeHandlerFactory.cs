/*
 * Supplies CefSharp with a factory whose Create returns a new SchemeHandler on each call.
 */
using CefSharp;

namespace Evvezo.TextBooks.FlashCards
{
    internal class SchemeHandlerFactory : ISchemeHandlerFactory
    {
        public ISchemeHandler Create()
        {
            return new SchemeHandler();
        }
    }
}

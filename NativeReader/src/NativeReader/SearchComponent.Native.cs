using System;

namespace NativeReader
{
    public sealed partial class SearchComponent
    {
        /// <summary>
        /// Stops the native search and drops the results it holds.
        /// </summary>
        public void TerminateSearch()
        {
            Module1.TerminateSearch();
        }
    }
}

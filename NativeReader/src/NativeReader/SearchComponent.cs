/*
 * Dispose runs Cleanup, which calls TerminateSearch, and then suppresses finalisation.
 */
using System;

namespace NativeReader
{
    public sealed partial class SearchComponent : IDisposable
    {
        public SearchComponent()
	    {
	    }
        private void Cleanup()
        {
            TerminateSearch();
        }
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                Cleanup();
            }
        }
	    public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}

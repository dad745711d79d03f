using System;

namespace NativeReader
{
    public sealed class EvvezoSushiClient : IDisposable
    {
        public EvvezoSushiClient()
        {
        }

        private void Cleanup()
        {
        }

        /// <summary>
        /// Static, so the native Sushi application can be shut down without an instance; Dispose
        /// never calls it.
        /// </summary>
        public static void Terminate()
        {
            NativeReader.Module1.EvvezoTerminateSushiApplication();
        }
        #region IDisposable Members

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                Cleanup();
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion----------------------------------------------------------------------
    }
}

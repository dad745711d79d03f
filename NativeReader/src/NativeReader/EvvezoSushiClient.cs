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

        /// <summary>
        /// The proxy the native Sushi client uses for the licence server; an empty host and port 0
        /// mean no proxy.
        /// </summary>
        public static void SetProxy(string host, int port)
        {
            NativeReader.Module1.EvvezoSetProxy(host, port);
        }

        /// <summary>
        /// Sends the business token to the licence server. A non-zero errorCode means it failed;
        /// otherwise license holds the licence to store.
        /// </summary>
        public static unsafe EvvezoProcessBusinessTokenResult ProcessBusinessToken(string sushiDbLocation, string deviceId, string businessToken)
        {
            NativeEngine.EvvezoProcessTokenResult* nativeResult = NativeReader.Module1.EvvezoProcessBusinessToken(sushiDbLocation, deviceId, businessToken);
            EvvezoProcessBusinessTokenResult result = new EvvezoProcessBusinessTokenResult();
            result.errorCode = nativeResult->errorCode;
            result.errorMsg = NativeReader.Module1.ReadNativeString(nativeResult->errorMsg);
            result.license = NativeReader.Module1.ReadNativeString(nativeResult->license);
            NativeReader.Module1.DeleteProcessTokenResult(nativeResult);
            return result;
        }

        /// <summary>
        /// Personalises the device's Sushi store with the offline token; 0 means success.
        /// </summary>
        public static int PerformPersonalization(string sushiDbLocation, string deviceId, string offlineToken)
        {
            int result = NativeReader.Module1.EvvezoPerformPersonalization(sushiDbLocation, deviceId, offlineToken);
            return result;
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

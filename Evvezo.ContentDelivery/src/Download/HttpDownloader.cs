/*
 * Downloads a URL's content into a named file through a client from the factory, and reports
 * start, per-chunk progress, completion and failure through events. DownloadFromURL resets the
 * progress state, reads the content length to size a copy buffer, opens the response stream and
 * picks a file name. It raises StartDownload, then hands the stream, buffer, token and a chunk
 * callback to the storage wrapper, which does the copy. Each callback adds to DownloadProgress,
 * recomputes DownloadPercent, and raises ProgressDownload then ContinueDownload. Cancellation
 * propagates with no failure event; any other exception sets FailException, raises FailedDownload
 * and is rethrown.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Threading;
using Misc;
using Evvezo.ContentDelivery.Ootbe;


namespace Evvezo.ContentDelivery.Download
{
       public class HttpDownloader
    {
        /// <summary>
        /// The 1024000-byte cap is used twice: as the client's MaxResponseContentBufferSize and as
        /// the largest copy buffer.
        /// </summary>
        private const int _maxResponseContentBufferSize = 1024000;

        public delegate void EndDownloadEventHandler(object sender, EventArgs e);
        public event EndDownloadEventHandler EndDownload;

        public delegate void StartDownloadEventHandler(object sender, EventArgs e);
        public event StartDownloadEventHandler StartDownload;

        public delegate void ContinueDownloadEventHandler(object sender, EventArgs e);
        public event ContinueDownloadEventHandler ContinueDownload;

        public delegate void FailedDownloadEventHandler(object sender, EventArgs e);
        public event FailedDownloadEventHandler FailedDownload;

        public delegate void ProgressDownloadEventHandler(object sender, EventArgs e);
        public event ProgressDownloadEventHandler ProgressDownload;

        public int DownloadSize { get; private set; }
        public int DownloadProgress { get; private set; }
        public float DownloadPercent { get; private set; }
        /// <summary>
        /// When null, each download writes to a new GUID-based ".tmp" name. The value is never
        /// cleared, so a name set once applies to every later call on the same instance.
        /// </summary>
        public string DownloadFileName { get; set; }

        public Exception FailException { get; private set; }

        public async Task DownloadFromURL(string url, object context, CancellationToken cancellationToken)
        {
            // Progress and failure state are reset so a reused instance starts from zero.
            // DownloadSize is replaced a few lines below, once the content length is known.
            DownloadProgress = 0;
            DownloadPercent = 0f;
            FailException = null;

            try
            {
                using (IEvvezoHttpClient httpClient = Misc.Windows7.EvvezoHttpClientFactory.GetHttpClientForUrl(url))
                {
                    httpClient.MaxResponseContentBufferSize = _maxResponseContentBufferSize;
                    DownloadSize = await httpClient.GetContentLength();

                    // The copy buffer is the smaller of the content length and the cap, or the
                    // cap when the length is unknown: a
                    // 300000-byte file gets a 300000-byte buffer, a 5000000-byte file gets
                    // 1024000.
                    int read = (DownloadSize > 0 && DownloadSize < _maxResponseContentBufferSize) ? DownloadSize : _maxResponseContentBufferSize;
                    byte[] bytes = new byte[read];

                    using (Stream responseStream = await httpClient.ReadAsStreamAsync())
                    {

                        string fileName = null;

                        if (DownloadFileName != null)
                        {
                            fileName = DownloadFileName;
                        }

                        else
                        {
                            fileName = string.Format("{0}.tmp", Guid.NewGuid().ToString());
                        }
                        // StartDownload fires only after the response stream has opened and the
                        // file name is chosen, so a failure before then raises FailedDownload
                        // without a start event.
                        NotifyDownloadStarted(context);

                        Action<int> onDownloadChunk =
                        (readBytes) =>
                        {
                            // The wrapper passes in a byte count that is added to the running
                            // total. For example, two calls of 1024000 and 476000 bring
                            // DownloadProgress to 1500000.
                            DownloadProgress = DownloadProgress + readBytes;
                            // The percentage is progress over the reported size times 100. For
                            // example, 1500000 of 3000000 bytes gives 50.
                            DownloadPercent = ((float)DownloadProgress / (float)DownloadSize) * 100.0f;
                            NotifyProgressChanged(context);
                            NotifyContinueDownload(context);
                        };

                        // The wrapper owns reading the stream into the shared buffer and writing
                        // the file. It calls onDownloadChunk as data arrives and receives the
                        // token so it can stop early.
                        await Misc.WindowsStorageWrapperFactory.GetWrapper().SaveDownloadedContent(fileName, responseStream, bytes, cancellationToken, onDownloadChunk);
                    }
                    bytes = null;

                  // If cancellation was requested but the save returned without throwing, no
                  // completion event is raised.
                  if (!cancellationToken.IsCancellationRequested)
                          NotifyDownloadCompleted(context);
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown before the general handler, so it neither sets
                // FailException nor raises FailedDownload.
                throw;
            }

            catch (Exception ex)
            {
                // The failure is reported to listeners first and then rethrown, so the caller sees
                // both the event and the exception.
                NotifyDownloadFailed(context, ex);
                throw;
            }
        }

        private void NotifyDownloadFailed(object context, Exception ex)
        {
            // FailException is set even when no handler is attached, so it can be read after the
            // rethrown exception is caught.
            FailException = ex;
            if (FailedDownload != null)
            {
                EventArgs eventArg = null;
                // Listeners get DownloadEventArgs carrying the caller's context. When the context
                // is null they get EventArgs.Empty, so handlers must check the argument type.
                if (context != null)
                {
                    eventArg = new DownloadEventArgs();
                    (eventArg as DownloadEventArgs).Context = context;
                }
                else
                {
                    eventArg = EventArgs.Empty;
                }
                FailedDownload(this, eventArg);
            }
        }

        private void NotifyDownloadCompleted(object context)
        {
            if (EndDownload != null)
            {
                EventArgs eventArg = null;
                if (context != null)
                {
                    eventArg = new DownloadEventArgs();
                    (eventArg as DownloadEventArgs).Context = context;
                }
                else
                {
                    eventArg = EventArgs.Empty;
                }
                EndDownload(this, eventArg);
            }
        }

        private void NotifyContinueDownload(object context)
        {
            if (ContinueDownload != null)
            {
                EventArgs eventArg = null;
                if (context != null)
                {
                    eventArg = new DownloadEventArgs();
                    (eventArg as DownloadEventArgs).Context = context;
                }
                else
                {
                    eventArg = EventArgs.Empty;
                }
                ContinueDownload(this, eventArg);
            }
        }

        private void NotifyProgressChanged(object context)
        {
            if (ProgressDownload != null)
            {
                // Unlike the other notifications, this one always sends DownloadEventArgs, because
                // the percentage must travel even without a context.
                EventArgs eventArg = new DownloadEventArgs();
                (eventArg as DownloadEventArgs).Percent = this.DownloadPercent;
                if (context != null)
                {
                    (eventArg as DownloadEventArgs).Context = context;
                }
                ProgressDownload(this, eventArg);
            }
        }

        private void NotifyDownloadStarted(object context)
        {
            if (StartDownload != null)
            {
                EventArgs eventArg = null;
                if (context != null)
                {
                    eventArg = new DownloadEventArgs();
                    (eventArg as DownloadEventArgs).Context = context;
                }
                else
                {
                    eventArg = EventArgs.Empty;
                }
                StartDownload(this, eventArg);
            }
        }
    }
}

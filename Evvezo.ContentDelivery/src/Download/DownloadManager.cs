/*
 * Runs one process-wide queue of download tickets through a single background loop.
 * DownloadTickets enqueues tickets and starts the loop. The loop handles the ticket at the head of
 * the queue with DownloadTicket, which either copies the package from the local cache or fetches
 * it over HTTP, then unpacks it, installs it and reports a BookData to subscribers. Each in-flight
 * ticket is registered with its own cancellation source, so PauseDownloadTicket and
 * CancelAllDownloadTasks can stop it; a paused product id makes later attempts return Postponed
 * until ResumeDownloadTicket clears it. Losing the network connection cancels the loop's token,
 * which stops the loop before its next ticket.
 */
using System;
using System.Collections.Concurrent;

using System.Collections.Generic;
using System.Linq;
using System.Threading;

using System.Threading.Tasks;
using Misc;

using DataViewModel;
using Evvezo.DataAccess;
using AppResources.Localized;
using Evvezo.ContentDelivery.Ootbe;
using Evvezo.ContentDelivery.Model;
using Evvezo.ContentDelivery.ToDo.Handlers;
using Evvezo.ContentDelivery.Processing;

namespace Evvezo.ContentDelivery.Download
{
    internal class DownloadManager
    {
        /// <summary>
        /// Raised by DoWork only when every ticket handled in that run succeeded.
        /// </summary>
        public delegate void QueueEmptiedEH(object sender, EventArgs args);

        public event QueueEmptiedEH QueueEmptied;

        /// <summary>
        /// Receives every progress update and every finished or installed ticket's data, after the
        /// completion toast check in NotifyAddBookDataToModel.
        /// </summary>
        public delegate void AddBookDataToModelEH(BookData data);

        public event AddBookDataToModelEH AddBookDataToModel;

        /// <summary>
        /// True while a DoWork loop is running; StartDoWorkTask reads and sets it under syncRoot,
        /// and DoWork clears it when it ends.
        /// </summary>
        volatile bool m_working;

        /// <summary>
        /// Product ids whose downloads are paused; every read and write locks on the list itself.
        /// </summary>
        private readonly List<string> _mPausedTickets = new List<string>();

        /// <summary>
        /// The head ticket is only peeked, not removed, while it is handled, so it stays queued
        /// until it succeeds or uses up its attempts.
        /// </summary>
        private readonly ConcurrentQueue<BaseDownloadTicket> _mTickets =
            new ConcurrentQueue<BaseDownloadTicket>();

        /// <summary>
        /// Maps each in-flight ticket to its cancellation source and to a completion source that
        /// tells a pausing caller whether the transfer was cancelled (true) or ended another way
        /// (false).
        /// </summary>
        private readonly ConcurrentDictionary<BaseDownloadTicket, Tuple<CancellationTokenSource, TaskCompletionSource<bool>>>
            _mCancellationTokenSources =
                new ConcurrentDictionary<BaseDownloadTicket, Tuple<CancellationTokenSource, TaskCompletionSource<bool>>>();

        /// <summary>
        /// Handed to each installer's setContentData when it builds the BookData.
        /// </summary>
        BookDownloadModel _downloadModel = BookDownloadModel.Instance;

        private static volatile DownloadManager instance;
        /// <summary>
        /// Also guards the m_working test-and-set in StartDoWorkTask, not only creation of the
        /// singleton.
        /// </summary>
        private static object syncRoot = new Object();

        public static DownloadManager Instance
        {
            get
            {
                // Double-checked creation: the unlocked test skips the lock once the instance
                // exists, and the second test inside the lock stops two threads that both saw null
                // from creating two managers.
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        if (instance == null)
                        {
                            instance = new DownloadManager();
                        }
                    }
                }

                return instance;
            }
        }

        /// <summary>
        /// Replaced on every StartDoWorkTask call; cancelling it stops the loop between tickets but
        /// does not cancel a transfer that is already running.
        /// </summary>
        CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
        CancellationToken cancellationToken;

        DownloadManager()
        {
            // Removing before adding keeps the handler from being subscribed twice.
            NetworkConnectionHelper.Instance.InternetConnectionStatusChanged -= InternetConnectionStatusChanged;
            NetworkConnectionHelper.Instance.InternetConnectionStatusChanged += InternetConnectionStatusChanged;
        }

        /// <summary>
        /// Only a lost connection acts: cancelling the loop's source makes DoWork return false at
        /// its next check, leaving the remaining tickets queued.
        /// </summary>
        private async void InternetConnectionStatusChanged(bool isOn)
        {
            if (!isOn)
            {
                cancellationTokenSource.Cancel();
            }
        }
        /// <summary>
        /// Handles the queue head by head until it is empty or cancelled, and returns true only if
        /// every result in the run was Succeeded.
        /// </summary>
        private async Task<bool> DoWork()
        {
            m_working = true;
            bool downloadSucceeded = true;
            while (!_mTickets.IsEmpty)
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    m_working = false;
                    return false;
                }

                BaseDownloadTicket ticket = null;
                bool ok = _mTickets.TryPeek(out ticket);
                if (ok)
                {
                    // DownloadTicket adds one attempt on each failure, so after failures at 1, 2
                    // and 3 the ticket is dropped here without another try and without any error.
                    if (ticket.DLAttempts == 3)
                    {
                        _mTickets.TryDequeue(out ticket);
                        continue;
                    }
                    // A Failed or Postponed ticket stays at the head, so the next pass of the loop
                    // handles the same ticket again.
                    var result = await DownloadTicket(ticket);
                    if (result == DeviceActionHandlingResult.Succeeded)
                    {
                        _mTickets.TryDequeue(out ticket);
                        if (ticket.FromOotbe)
                        {
                            // The key and the value are both the hash of the ticket's string form,
                            // so a ticket that was finished once maps to a stable settings entry. The
                            // hash is SHA-256, which, unlike string.GetHashCode, is the same in every process.
                            var ticketHash = Convert.ToHexString(System.Security.Cryptography.SHA256.HashData(System.Text.Encoding.UTF8.GetBytes(ticket.ToString())));
                            CommonSettings.Instance.SetAppDataSettingsValue("OOTBETicket" + ticketHash, ticketHash, false);
                        }
                    }
                    // A single result other than Succeeded makes the whole run false, even if the
                    // ticket later succeeds, so QueueEmptied is not raised for that run.
                    downloadSucceeded &= (result == DeviceActionHandlingResult.Succeeded);
                }
                
            }
            m_working = false;
            string message = "---------------dlmanager queue empty-------------------";
            if (downloadSucceeded)
            {
                LoggerFactory.Logger.LogInfo(message);

                if (QueueEmptied != null)
                {
                    QueueEmptied(this, EventArgs.Empty);
                }
            }
            return downloadSucceeded;
        }

        /// <summary>
        /// Download given file and handles the exceptions
        /// </summary>
        /// <param name="ticket">file to be downloaded</param>
        public async Task<DeviceActionHandlingResult> DownloadTicket(BaseDownloadTicket ticket)
        {
            // Checked first so a paused product does not touch the stores, register a token or
            // start a transfer.
            lock (_mPausedTickets)
            {
                if (_mPausedTickets.Any(t => t == ticket.ProdId))
                    return DeviceActionHandlingResult.Postponed;
            }

            HttpDownloader downloader = new HttpDownloader();

            //Extracts package name from the file name
            string[] urlSplit = ticket.FileName.Split('/');
            // For a FileName such as "a/b/pkg.zip" the package name is "pkg.zip"; it names both
            // the downloaded file and the cache entry checked below.
            string packageName = urlSplit.Last();
            downloader.DownloadFileName = packageName;

            if (ticket is BookDownloadTicket)
            {
                //At the beginning of the download progress the book state will be BookDownloading
                string bookstate = EnumStringValue.GetStringValue(BookState.BookDownloading);
                // Both stores get the same state so they stay in step; only book tickets are
                // marked and report progress.
                ContentManagerStore.Instance.UpdateContentDAOByProductID(ticket.ProdId, "status", bookstate);
                BookReaderStore.Instance.UpdateContentDAOByProductID(ticket.ProdId, "status", bookstate);

                downloader.ProgressDownload += ProgressChanged;
            }

            var cancellationSource = new CancellationTokenSource();
            var tcs = new TaskCompletionSource<bool>();
            // Registered before the transfer starts so a pause can find and cancel it while it
            // runs.
            _mCancellationTokenSources.TryAdd(ticket, new Tuple<CancellationTokenSource, TaskCompletionSource<bool>>(cancellationSource, tcs));

            Task downloadTask;

            var winStorageWrapper = WindowsStorageWrapperFactory.GetWrapper();
            if (await winStorageWrapper.FileIsInLocalCds(packageName))
            {
                // Cache copies report a bare percentage, so it is wrapped in the same
                // DownloadEventArgs shape the HTTP downloader uses and fed to ProgressChanged.
                Action<int> progressHandler = (percentage =>
                {
                    if (ticket is BookDownloadTicket)
                    {
                        DownloadEventArgs args = new DownloadEventArgs() { Context = ticket.ProdId, Percent = percentage };
                        ProgressChanged(null, args);
                    }
                });

                downloadTask = winStorageWrapper.GetFileFromCache(packageName, ticket.ProdId, cancellationSource.Token, progressHandler);
            }
            else
            {
                downloadTask = downloader.DownloadFromURL(ticket.Url, ticket.ProdId, cancellationSource.Token);
            }
            try
            {
                await downloadTask;
            }
            catch (Exception)
            {
                // A cancelled or failed transfer is handled below from the token and the task's
                // state, so the waiter and the registration are always completed.
            }

            // Checked before the task's exception, so a cancelled transfer is reported as
            // Postponed and uses no attempt, whether or not the task threw.
            if (cancellationSource.Token.IsCancellationRequested)
            {
                // Wakes a PauseDownloadTicket caller with true; when the pause itself removed the
                // registration, the removal below finds nothing.
                tcs.SetResult(true);
                _mCancellationTokenSources.TryRemove(ticket, out var dummy);
                return DeviceActionHandlingResult.Postponed;
            }

            // A faulted transfer skips unpacking and goes straight to the shared failure steps
            // after this block.
            if (downloadTask.Exception != null)
            {
                ToastDownloadContentFailed(ticket);

                string error = string.Format("ticket download error {0} \n {1}", ticket.ToString(), downloadTask.Exception.ToString());
                LoggerFactory.Logger.LogError(error);
            }
            else
            {
                try
                {
                    // Unpack, file copy and data setup must run in this order; any of them
                    // throwing leads to the catch below and counts as a failure.
                    await WindowsStorageWrapperFactory.GetWrapper().UnpackPackage(ticket.Package, packageName);
                                        

                    var installer =  PackageInstallerFactory.GetInstaller(ticket);
                    await installer.copyNeededFilesForContent();
                    var bookData = await installer.setContentData(_downloadModel);
                    // Cover tickets get a final state here: complete for tickets marked FromOotbe,
                    // purchased for the rest, written to both stores and to the reported data.
                    if (ticket is CoverDownloadTicket)
                    {
                        if (ticket.FromOotbe)
                        {
                            string bookstate = EnumStringValue.GetStringValue(BookState.BookDownloadComplete);
                            ContentManagerStore.Instance.UpdateContentDAOByProductID(ticket.ProdId, "status", bookstate);
                            BookReaderStore.Instance.UpdateContentDAOByProductID(ticket.ProdId, "status", bookstate);
                            bookData.State = bookstate;
                        }
                        else
                        {
                            string bookstate = EnumStringValue.GetStringValue(BookState.BookPurchased);
                            ContentManagerStore.Instance.UpdateContentDAOByProductID(ticket.ProdId, "status", bookstate);
                            BookReaderStore.Instance.UpdateContentDAOByProductID(ticket.ProdId, "status", bookstate);
                            bookData.State = bookstate;
                        }
                    }
                    NotifyAddBookDataToModel(bookData);

                    // at this point, the package has been processed and the downloaded file is done.
                    // now we can go ahead and throw away the package in the temp folder
                    try
                    {
                        // A failed cleanup only logs a warning; the ticket still counts as
                        // succeeded.
                        await installer.cleanupPackageLocation();
                    }
                    catch (Exception)
                    {
                        string error13 = "cleaning the temp package for ticket failed " + ticket.Url;
                        LoggerFactory.Logger.LogWarning(error13);
                    }

                    _mCancellationTokenSources.TryRemove(ticket, out var dummy);
                    // A pause that came during unpacking or installing gets false: the ticket
                    // finished instead.
                    tcs.SetResult(false);
                    return DeviceActionHandlingResult.Succeeded;
                }
                catch (Exception e)
                {
                    ToastDownloadContentFailed(ticket);

                    string error = "ticket failed " + ticket.Url;
                    LoggerFactory.Logger.LogError(error);

                    LoggerFactory.Logger.LogError(e);
                }
                // Logged only after an install failure, since the success path has already
                // returned.
                string completeMessage = "finished ticket " + ticket.ToString();
                LoggerFactory.Logger.LogInfo(completeMessage);
            }

            // On every failure path, of the transfer or of unpacking and installing, the ticket uses
            // one of its three attempts, the registration is removed and the pausing waiter gets false.
            ticket.DLAttempts++;
            _mCancellationTokenSources.TryRemove(ticket, out var removedInfo);
            tcs.SetResult(false);
            return DeviceActionHandlingResult.Failed;
        }

        static void ToastDownloadContentFailed(BaseDownloadTicket ticket)
        {
            // Only book tickets show a failure toast; cover and other tickets fail silently apart
            // from the log.
            if (ticket is BookDownloadTicket)
            {
                string body = AppResources.AppResourceManager.Instance.ErrorMessage_DownloadError;
                string header = AppResources.AppResourceManager.Instance.ErrorTitle_DownloadError;

                ToastHelper.DisplayTextToastWithHeaderAndBody(header, body);
            }
        }

        static void ToastDownloadContentComplete(BookData data)
        {
            // Looks the book up by product id in the view model to get the title and image shown
            // in the toast.
            BookModel validBook = AppDataViewModel.Instance.Books.Where(item => item.ProductId == data.ProductId).FirstOrDefault();
            string content = string.Format(Strings.Toast_BookDownloaded_TitleFormat, validBook.Title);
            ToastHelper.DisplayBookDownloadCompleteToast(validBook.ImagePath, content, Strings.BookDownloadComplete, data.ProductId);
        }

        void NotifyAddBookDataToModel(BookData data)
        {
            // The toast needs all three: a complete event, an installed state and a product id
            // without the "txt879" prefix; progress updates never qualify.
            if ((data.DownloadEvent == Enumerations.BookDownloadEventTypeDescription[BookDownloadEventType.BOOK_DOWNLOAD_COMPLETE])
                && (data.State == EnumStringValue.GetStringValue(BookState.BookInstalled))
                && (!data.ProductId.StartsWith("txt879")))
            {
                ToastDownloadContentComplete(data);
            }

            if (AddBookDataToModel != null)
            {
                AddBookDataToModel(data);
            }
        }

        /// <summary>
        /// Marks the product paused, then cancels its in-flight ticket if there is one and waits
        /// for DownloadTicket to report what happened. Returns true when no ticket was in flight or
        /// the transfer was cancelled, and false when the ticket got past the transfer and finished
        /// or failed anyway.
        /// </summary>
        public async Task<bool> PauseDownloadTicket(string productId)
        {
            lock (_mPausedTickets)
            {
                // Adds the id at most once, so one ResumeDownloadTicket call undoes any number of
                // pauses.
                if (_mPausedTickets.All(t => t != productId))
                    _mPausedTickets.Add(productId);
            }

            // Copies the keys first because the dictionary is changed inside the loop; only the
            // first matching ticket is handled.
            foreach (var ticket in _mCancellationTokenSources.Keys.ToList())
            {
                if (ticket.ProdId == productId)
                {
                    Tuple<CancellationTokenSource, TaskCompletionSource<bool>> taskInfo;
                    // Removing the entry here means DownloadTicket's own removal later finds
                    // nothing.
                    _mCancellationTokenSources.TryRemove(ticket, out taskInfo);
                    var cancellationTokenSource = taskInfo.Item1;
                    if (cancellationTokenSource != null)
                    {
                        cancellationTokenSource.Cancel();
                    }

                    return await taskInfo.Item2.Task;
                }
            }
            return true;
        }

        /// <summary>
        /// Cancels every in-flight ticket and drops its registration; pausing waiters are not
        /// completed here but by DownloadTicket when each transfer stops.
        /// </summary>
        public void CancelAllDownloadTasks()
        {
            foreach (var pair in _mCancellationTokenSources.ToList())
            {
                Tuple<CancellationTokenSource, TaskCompletionSource<bool>> info;
                _mCancellationTokenSources.TryRemove(pair.Key, out info);
                if (info != null)
                {
                    info.Item1.Cancel();
                }
            }
        }

        /// <summary>
        /// Only clears the paused mark; it does not start a loop, so the ticket runs again only
        /// when a loop reaches it.
        /// </summary>
        public async Task ResumeDownloadTicket(string productId)
        {
            string fromList = null;
            lock (_mPausedTickets)
            {
                fromList = _mPausedTickets.FirstOrDefault(t => t == productId);
                if (fromList != null)
                    _mPausedTickets.Remove(fromList);
            }
        }

        /// <summary>
        /// Arms the manager with work and fires of a thread if not running so there is an executon guarantee
        /// </summary>
        /// <param name="someTickets">the collection of Tickets to work</param>
        /// <returns>A Task for progress tracking and a bool value for the overall job</returns>
        public async Task<bool> DownloadTickets(List<BaseDownloadTicket> someTickets)
        {
            foreach (BaseDownloadTicket ticket in someTickets)
            {
                _mTickets.Enqueue(ticket);
            }

            return await StartDoWorkTask();
        }

        private async Task<bool> StartDoWorkTask()
        {
            // A new source for each call, so an earlier connection loss does not cancel later
            // runs.
            cancellationTokenSource = new CancellationTokenSource();
            cancellationToken = cancellationTokenSource.Token; 
            bool result = false;
            // Only one loop runs at a time. Tickets enqueued during a run are picked up by that
            // loop, and this call then returns false at once, not the outcome of its own tickets.
            // The flag is tested and set under one lock, so two calls close together cannot both
            // start a loop.
            bool start;
            lock (syncRoot)
            {
                start = m_working == false;
                m_working = true;
            }
            if (start)
            {
                try
                {
                    // The token passed to Task.Run only stops the work from starting; once DoWork
                    // runs, it checks the same token itself between tickets.
                    result = await Task.Run(async () => await DoWork(), cancellationToken);
                }
                catch (OperationCanceledException)
                {
                    // Cancelled before the loop started, so the flag set above is cleared here.
                    m_working = false;
                    throw;
                }
            }
            return result;
        }

        ~DownloadManager()
        {
            LoggerFactory.Logger.LogInfo("~DownloadManager");
        }


        /// <summary>
        /// Turns a downloader progress report into an update BookData; the sender is ignored and
        /// Context must hold the product id.
        /// </summary>
        void ProgressChanged(object sender, EventArgs e)
        {
            float percent = (e as DownloadEventArgs).Percent;
            string bookId = (e as DownloadEventArgs).Context.ToString();

            BookData bookData = new BookData(bookId, BookDownloadEventType.BOOK_DOWNLOAD_UPDATE);

            bookData.DownloadPercentage = percent;
            // The state is always downloading here, so an update can never pass the completion
            // toast check in NotifyAddBookDataToModel.
            bookData.State = EnumStringValue.GetStringValue(BookState.BookDownloading);
            NotifyAddBookDataToModel(bookData);

        }
    }
}

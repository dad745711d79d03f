/*
 * Keeps locally stored books in step with a remote service. A single background loop takes product
 * ids off a queue and, for each one, pulls remote updates and then pushes four kinds of local
 * changes. Requests come from SyncBook, SyncAllBooks, changes to six app data collections, or a
 * network reconnect. A concurrent dictionary keeps each product id queued at most once until its
 * pass ends. Close stops the loop and returns a task that finishes when the loop exits, and a
 * later sync request starts a fresh loop.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;
using System.Collections.Specialized;
using Evvezo.ContentDelivery.Sync.Pull;
using Evvezo.ContentDelivery.Sync.Push;
using Misc;
using DataViewModel;
using static Misc.Enumerations;

namespace Evvezo.ContentDelivery.Sync
{
    public class SyncManager : ISyncManager
    {
        private readonly SyncPullService _syncPullService;
        private readonly SyncPushService _syncPushService;
        /// <summary>
        /// Product ids that are waiting or being synced; the int value is unused and only the keys
        /// matter for de-duplication.
        /// </summary>
        private readonly ConcurrentDictionary<string, int> _booksToSync = new ConcurrentDictionary<string, int>();
        /// <summary>
        /// Read by the loop after each item, set by Close and cleared by RestartTaskIfNeeded.
        /// </summary>
        private bool _shouldClose;

        private static readonly SyncManager _instance;

        private readonly BufferBlock<string> _syncTasks;
        /// <summary>
        /// Completed by the loop when it exits and replaced when the loop restarts, so Close
        /// returns the task for whichever loop is current.
        /// </summary>
        private TaskCompletionSource<int> _completionSource;

        public event BoolResultEventHandler SyncRequestCompleded;
        public delegate void BoolResultEventHandler(object o, BoolResultEventArgs args);

        public event SyncPullService.SyncPullEventDelegate SyncPullEventCompleted;

        public static SyncManager Instance
        {
            get { return _instance; }
        }

        static SyncManager()
        {
            _instance = new SyncManager();
        }

        private SyncManager()
        {
            _syncPullService = new SyncPullService();
            _syncPushService = new SyncPushService();
            _completionSource = new TaskCompletionSource<int>();
            _syncTasks = new BufferBlock<string>();

            // The loop starts before the handlers below are attached and simply waits on the empty
            // queue until something is posted.
            SyncAll();
            // Removing each handler before adding it leaves at most one subscription per handler
            // from this class.
            _syncPullService.SyncPullCompletedEvent -= SyncPullServiceOnSyncPullCompletedEvent;
            _syncPullService.SyncPullCompletedEvent += SyncPullServiceOnSyncPullCompletedEvent;
            AppDataViewModel.Instance.Books.CollectionChanged -= CollectionChanged;
            AppDataViewModel.Instance.Books.CollectionChanged += CollectionChanged;
            AppDataViewModel.Instance.Courses.CollectionChanged -= CollectionChanged;
            AppDataViewModel.Instance.Courses.CollectionChanged += CollectionChanged;
            AppDataViewModel.Instance.Terms.CollectionChanged -= CollectionChanged;
            AppDataViewModel.Instance.Terms.CollectionChanged += CollectionChanged;
            AppDataViewModel.Instance.ActivityContent.CollectionChanged -= CollectionChanged;
            AppDataViewModel.Instance.ActivityContent.CollectionChanged += CollectionChanged;
            AppDataViewModel.Instance.TermActivity.CollectionChanged -= CollectionChanged;
            AppDataViewModel.Instance.TermActivity.CollectionChanged += CollectionChanged;
            AppDataViewModel.Instance.BooksWithCourse.CollectionChanged -= CollectionChanged;
            AppDataViewModel.Instance.BooksWithCourse.CollectionChanged += CollectionChanged;
            NetworkConnectionHelper.Instance.InternetConnectionStatusChanged += Instance_InternetConnectionStatusChanged;
        }

        
        private void Instance_InternetConnectionStatusChanged(bool isConnected)
        {
            if (isConnected)
            {
                SyncAllBooks();
            }
        }
        
        private void CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Any add, remove or reset in any watched collection requests a sync of every syncable
            // book without waiting for it; ids already queued are skipped by SyncBook.
            SyncAllBooks();
        }

        private void SyncAll()
        {
            Task.Run(async () =>
            {
                string productId;

                while (!_shouldClose)
                {
                    // Close posts an empty string so this await returns; the blank id is skipped
                    // and the while check then sees _shouldClose and exits.
                    productId = await _syncTasks.ReceiveAsync();

                    try
                    {
                        // When offline the id is dequeued and dropped without syncing; the
                        // reconnect handler queues all syncable books again.
                        if (NetworkConnectionHelper.Instance.InternetConnectionIsOn)
                        {
                            if (!string.IsNullOrWhiteSpace(productId))
                            {
                                await PullAndPush(productId);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerFactory.Logger.LogError(ex);
                    }
                    finally
                    {
                        int dummy;
                        // Removing the id after every pass, whether it succeeded, failed or was
                        // skipped, lets a later request queue it again.
                        _booksToSync.TryRemove(productId, out dummy);
                    }
                }

                _completionSource.SetResult(0);
            });
        }

        /// <summary>
        /// Forwards pull completion from the pull service to this manager's subscribers with the
        /// same sender and arguments.
        /// </summary>
        private void SyncPullServiceOnSyncPullCompletedEvent(object o, Tuple<string, HashSet<UgcType>> args)
        {
            if (SyncPullEventCompleted != null)
            {
                SyncPullEventCompleted(o, args);
            }
        }

        private async Task<bool> PullRemoteUpdates(string productId)
        {
            var isUpdated = await _syncPullService.PullRemoteUpdates(productId);
            return isUpdated;
        }

        private async Task<bool> PushLocalUpdates(string productId, UgcType ugcType)
        {
            var isUpdated = await _syncPushService.PushLocalChanges(productId, ugcType);
            return isUpdated;
        }

        private void RaiseSyncEvent(bool result)
        {
            if (SyncRequestCompleded != null)
            {
                SyncRequestCompleded(this, new BoolResultEventArgs {Result = result});
            }
        }
        
        public Task Close()
        {
            _shouldClose = true;
            // Setting the flag alone would leave the loop blocked on an empty queue, so an empty
            // id is posted to wake it.
            _syncTasks.Post("");
            return _completionSource.Task;
        }

        public async Task SyncBook(string productId)
        {
            RestartTaskIfNeeded();
            // TryAdd fails while the id is still waiting or in progress, so repeated requests
            // collapse into one pass.
            if (_booksToSync.TryAdd(productId, 0))
            {
                await _syncTasks.SendAsync(productId);
            }
        }

        public async Task SyncBookIfNeeded(BookModel book)
        {
            if (book.IsSyncable)
            {
                await SyncBook(book.ProductId);   
            }
        }

        private void RestartTaskIfNeeded()
        {
            // True only after a loop has exited following Close; a new completion source and loop
            // are then created.
            if (_completionSource.Task.IsCompleted)
            {
                _shouldClose = false;
                _completionSource = new TaskCompletionSource<int>();
                SyncAll();
            }
        }

        public async Task SyncAllBooks()
        {
            RestartTaskIfNeeded();
            // Only books flagged syncable are queued, one awaited send at a time.
            foreach (var book in AppDataViewModel.Instance.Books.Where(x => x.IsSyncable))
            {
                await SyncBook(book.ProductId);
            }
        }

        private async Task PullAndPush(string productId)
        {
            await PullRemoteUpdates(productId);

            bool resultFlag = await PushLocalUpdates(productId, UgcType.Regular);
            // The await comes before the || so every push type still runs after an earlier push
            // returned true; for example, results false, true, false, false give true.
            resultFlag = await PushLocalUpdates(productId, UgcType.ActivityAnswer) || resultFlag;
            resultFlag = await PushLocalUpdates(productId, UgcType.CourseRating) || resultFlag;
            resultFlag = await PushLocalUpdates(productId, UgcType.Bookmark) || resultFlag;

            RaiseSyncEvent(true);
        }
    }
}

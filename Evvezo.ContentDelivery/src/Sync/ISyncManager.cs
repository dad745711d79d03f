using System.Threading.Tasks;
using DataViewModel;

namespace Evvezo.ContentDelivery.Sync
{
    /// <summary>
    ///     The sole responsibility of sync manager is to perform sync operations. Manager does not store any state in memory.
    ///     State information is retrieved based on the request parameters. For example for syncing a book it queries the
    ///     book's state in local DB and updated syncable records appropriately.
    ///     When scheduling a sync task the manager takes care of setting Initiating state in the repo itself.
    ///     Managing current sync status is responsibility of clients. For example any client can run a query to fetch sync
    ///     status of all books and show to user. THis would reprent the state of the books at a given point in time. 
    ///     Since in a sync in in the queue to be processed later it's desired that a client does not sync requests for
    ///     a book if it's curretnly syncing.
    ///     Explicit throttling of sync requests are not required since they are all queued and processed serially
    /// </summary>
    public interface ISyncManager
    {
        /// <summary>
        /// Reports a boolean outcome once a queued sync request finishes, not when it is scheduled.
        /// </summary>
        event SyncManager.BoolResultEventHandler SyncRequestCompleded;
        /// <summary>
        /// Raised by the pull side of sync, separately from the request completion event above.
        /// </summary>
        event Pull.SyncPullService.SyncPullEventDelegate SyncPullEventCompleted;
        /// <summary>
        /// Returns a Task so callers can await shutdown of the sync queue.
        /// </summary>
        Task Close();

        // Sync
        Task SyncBook(string productId);
        /// <summary>
        /// Takes a loaded BookModel so the manager can decide from its state whether a sync is
        /// required.
        /// </summary>
        Task SyncBookIfNeeded(BookModel book);
        Task SyncAllBooks();
    }
}

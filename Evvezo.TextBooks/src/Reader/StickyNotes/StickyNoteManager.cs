/*
 * Keeps the sticky notes of one book page in the observable Stickies list and writes changes
 * through to the local stores. Setting the page, from the constructor, OnPageChanged or
 * ReloadStickies, clears the list and reloads the notes for the product, page and CurrentUser. A
 * save inserts the note, reads it back into Stickies and queues a cloud sync entry; an update or
 * delete first removes any initiated sync entry for the note's guid, then queues a new one.
 * Refresh, run after saves, updates and successful deletes, and every load empty the docking
 * positions that GetNextFreePosition hands out.
 */
using DataViewModel.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Misc;
using Evvezo.Analytics;
using Evvezo.DataAccess;
using Evvezo.DataAccess.BookReader;
using Evvezo.ContentDelivery.Sync;

namespace Evvezo.TextBooks.Reader.StickyNotes
{

    public class StickyNoteManager : INotifyPropertyChanged
    {
        #region Private Fields

        /// <summary>
        /// Spacing unit for docked stickies: GetNextFreePosition keeps a new value out of the span
        /// from 48 below to 48 above each taken position.
        /// </summary>
        private const int _dockedStickyHeight = 48;

        private BookInstance BookCache { get; set; }
        private int PageNo { get; set; }
        private int ContentId { get; set; }
        public int ContentPageId { get; private set; }
        public string ProductId { get; private set; }
        /// <summary>
        /// Positions already handed out by GetNextFreePosition for the current layout; emptied by
        /// Refresh and by each load.
        /// </summary>
        private readonly List<int> _positions = new List<int>();
        /// <summary>
        /// Starts at -1, so the load run by the constructor queries with this value; set
        /// CurrentUser and call ReloadStickies to load for a real user.
        /// </summary>
        private int _currentUser = -1;

        #endregion

        #region Public Fields

        public ObservableCollection<EnhancedStickyNoteDAO> Stickies { get; private set; }

        #endregion

        #region Constructors

        public StickyNoteManager(BookInstance bookCache, int currentPageNumber)
        {
            this.BookCache = bookCache;
            this.ContentId = bookCache.ContentId;
            this.ProductId = bookCache.ProductId;
            this.Stickies = new ObservableCollection<EnhancedStickyNoteDAO>();
            UpdatePageValues(currentPageNumber);
        }

        #endregion

        #region Public Methods

        public int CurrentUser 
        {
            get 
            { 
                return _currentUser; 
            }
            set 
            { 
                _currentUser = value;
            } 
        }

        public void OnPageChanged(Task uiContinuation, PageChangedEventArgs arg2)
        {
            UpdatePageValues(arg2.CurrentPageNr);
        }

        /// <summary>
        /// Does not reload from the store; it only frees the docking positions so they are
        /// recomputed and tells bindings that Stickies changed.
        /// </summary>
        public void Refresh()
        {
            _positions.Clear();
            OnPropertyChanged("Stickies");
        }
        public void ReloadStickies(int currentPageNumber)
        {
            UpdatePageValues(currentPageNumber);
        }

        #endregion

        #region Private Methods

        private void UpdatePageValues(int currentPageNumber)
        {
            this.PageNo = currentPageNumber;
            LoadStickies();
        }

        /// <summary>
        /// Any failure is logged and swallowed, so Stickies may be left empty or only partly
        /// filled.
        /// </summary>
        private void LoadStickies()
        {
            try
            {
                _positions.Clear();
                Stickies.Clear();
                var dockedStickies = CustomDataStore.Instance.GetStickiesOnPage(ProductId, PageNo, CurrentUser);
                foreach (var stickyNote in dockedStickies)
                {
                    stickyNote.Dock_state = 1;
                    Stickies.Add(stickyNote);
                }
                OnPropertyChanged("Stickies");
            }
            catch (Exception ex)
            {
                LoggerFactory.Logger.LogError(ex.Message + ex.StackTrace);
            }
        }

        private PropertyChangedEventHandler _propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            // Lock-free add: combine with the handler just read, then swap it in only if the field
            // still holds that handler; if another thread changed it meanwhile, retry with the
            // newer value. Remove uses the same loop.
            add
            {
                PropertyChangedEventHandler handler = _propertyChanged, previous;
                do
                {
                    previous = handler;
                    PropertyChangedEventHandler newHandler = (PropertyChangedEventHandler)Delegate.Combine(previous, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref _propertyChanged, newHandler, previous);
                } while (handler != previous);
            }
            remove
            {
                PropertyChangedEventHandler handler = _propertyChanged, previous;
                do
                {
                    previous = handler;
                    PropertyChangedEventHandler newHandler = (PropertyChangedEventHandler)Delegate.Remove(previous, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref _propertyChanged, newHandler, previous);
                } while (handler != previous);
            }
        }

        public void OnPropertyChanged(string info)
        {
            // Copying the field first means a concurrent remove cannot null it between the check
            // and the call. Only ArgumentException from a handler is logged and swallowed; other
            // exceptions reach the caller.
            PropertyChangedEventHandler handler = _propertyChanged;
            if (handler == null) return;
            try
            {
                var args = new PropertyChangedEventArgs(info);
                handler(this, args);
            }
            catch (ArgumentException e)
            {
                LoggerFactory.Logger.LogError(e);
                return;
            }
        }
        #endregion

        /// <summary>
        /// Get specific sticky note
        /// </summary>
        /// <param name="stickyId"></param>
        /// <returns>sticky note if found, else null</returns>
        public EnhancedStickyNoteDAO GetStickyById(int stickyId)
        {
            return Stickies.FirstOrDefault(x => x.Id == stickyId);
        }

        #region save/update/delete sticky methods

        /// <summary>
        /// An Id of zero or less marks a note never stored, so it is inserted; otherwise the
        /// existing row is updated. Refresh runs on both outcomes, and a failure is also logged.
        /// </summary>
        public bool SaveOrUpdateStickyNote(EnhancedStickyNoteDAO stickyNote)
        {
            bool result;
            if (stickyNote.Id <= 0)
            {
                result = SaveSticky(stickyNote);
            }
            else
            {
                result = UpdateSticky(stickyNote);
            }
            if (result)
            {
                Refresh();
                return true;
            }
            else
            {
                LoggerFactory.Logger.LogError("Saving the sticky note failed");
                Refresh();
                return false;
            }
        }

        /// <summary>
        /// Save a sticky note to internal DB
        /// </summary>
        /// <param name="stickyNote"></param>
        /// <returns>True if note is saved to DB</returns>
        private bool SaveSticky(EnhancedStickyNoteDAO stickyNote)
        {
            if (stickyNote.Highlight_id < 0)
            {
                AnalyticsLogger.LogCreateStickyWithoutHighlight();
            }
            else
            {
                AnalyticsLogger.LogCreateStickyWithHighlight();
            }

            bool result = false;
            StickyNoteDAO sNote = new StickyNoteDAO();
            // The new markup row records the current page, the book's product, this device and the
            // device's user, with both version fields at 1 and an active status.
            ContentMarkupDAO contentMarkup = new ContentMarkupDAO()
            {
                Content_id = this.ContentId,
                Content_markup_type_id = (int)ContentMarkupType.Sticky,
                Absolute_page_number = this.PageNo,
                Product_id = BookCache.ProductId,
                Product_version = 1,
                Version = 1,
                Status = (int)ContentMarkupStatus.Active,
                Device_id = DeviceUtils.DeviceId,
                UserId = DeviceUtils.UserId                
            };

            sNote.Text = stickyNote.TextBoxText;
            sNote.Left_position = stickyNote.Left_position;
            sNote.Top_position = stickyNote.Top_position;
            sNote.Width = stickyNote.Width;
            sNote.Height = stickyNote.Height;
            sNote.Note_type = 2.ToString();
            string strEntityGuid = String.Empty;
            // Only a positive highlight id looks up that highlight's markup guid; otherwise the
            // empty guid goes to the insert. A failed lookup is logged and the insert still
            // proceeds.
            if (stickyNote.Highlight_id > 0)
            {
                strEntityGuid = CustomDataStore.Instance.GetContentMarkupGuidByHighlightId(stickyNote.Highlight_id);
                if (String.IsNullOrEmpty(strEntityGuid))
                    LoggerFactory.Logger.LogError("No entity_guid found for the highlight with ID =" + stickyNote.Highlight_id);
            }



            // A positive return is taken as the new markup id and used to read the stored note
            // back; zero or less leaves the result false.
            int insertedId = CustomDataStore.Instance.InsertStickyIntoDataBase(sNote, contentMarkup, strEntityGuid);

            if (insertedId > 0)
            {
                StickyNoteDAO insertedSticky = CustomDataStore.Instance.LoadStickyDAOByMarkupID(BookReaderStore.Instance.GetDataStore(), insertedId);

                if (insertedSticky != null)
                {
                    ContentMarkupDAO cmDAO = UpdateStickiesCollectionWithNewSticky(stickyNote, insertedSticky);

                    //Send to Cloud
                    // True only once the note is inserted, read back, added to Stickies and queued
                    // for sync.
                    result = StoreInUgcToCloud(insertedSticky.Content_markup_id, cmDAO.Entity_guid);
                }
            }

            return result;
        }

        /// <summary>
        /// Copies the database-assigned values (ids, creation time, type, text) back onto the
        /// caller's note, so later updates and deletes address the right row. Highlight id (Item1)
        /// and type (Item2) come from the markup's entity guid and stay unchanged without a match.
        /// Returns the markup so the caller can queue sync by its guid.
        /// </summary>
        private ContentMarkupDAO UpdateStickiesCollectionWithNewSticky(EnhancedStickyNoteDAO stickyNote, StickyNoteDAO newSticky)
        {
            stickyNote.Content_markup_id = newSticky.Content_markup_id;
            stickyNote.Created_ts = newSticky.Created_ts;
            stickyNote.Note_type = newSticky.Note_type;
            stickyNote.TextBoxText = newSticky.Text;
            stickyNote.Id = newSticky.Id;

            //Retrieve highlight id from content_markup_id
            ContentMarkupDAO cmDAO = CustomDataStore.Instance.LoadContentMarkupDAOByID(newSticky.Content_markup_id);
            var highlightDao = CustomDataStore.Instance.GetHighlightData(cmDAO.Entity_guid);
            if (highlightDao != null)
            {
                stickyNote.HighlightType = highlightDao.Item2;
                stickyNote.Highlight_id = highlightDao.Item1;
            }

            this.Stickies.Add(stickyNote);

            return cmDAO;
        }

        /// <summary>
        /// Reads the note for the current product and page back from the store, finds its markup
        /// among all loaded markups, turns both into JSON and inserts a sync row for the guid
        /// inside a transaction on the client store. Returns true only when that insert yields a
        /// positive id.
        /// </summary>
        private bool StoreInUgcToCloud(int content_markup_id, string entityGuid)
        {
            EnhancedStickyNoteDAO stickyNote = CustomDataStore.Instance.GetStickyWithMarkupId(this.ProductId, this.PageNo, content_markup_id);

            ContentMarkupDAO cmDAO = BookReaderStore.Instance.LoadContentMarkupDAOs().FirstOrDefault(p => p.Id == content_markup_id);

            String entityJson = SyncUtils.GetJsonFromUgc(stickyNote, cmDAO);
            return TodoClientStore.Instance.GetDataStore().ExecuteStatementInTransaction(() =>
            {
                int insertedId = TodoClientStore.Instance.CreateSyncUgcToCloudDAO(entityGuid, entityJson, Enumerations.GetUgcType(Enumerations.UgcType.Sticky), cmDAO.Product_id, 1);
                return insertedId > 0;
            });
        }

        private bool UpdateSticky(EnhancedStickyNoteDAO stickyNote)
        {
            // The modified time becomes the current local time as a Unix timestamp before the row
            // is written.
            long date_position = DateTimeUtils.ConvertToUnixTimeSTamp(DateTime.Now);
            stickyNote.Modified_ts = date_position;
            int rowsUpdated = BookReaderStore.Instance.UpdateStickyNoteDAO(stickyNote.Content_markup_id, stickyNote.Left_position, stickyNote.Top_position, stickyNote.Width, stickyNote.Height, stickyNote.TextBoxText, stickyNote.Created_ts, stickyNote.Modified_ts, stickyNote.Note_type, stickyNote.Id);
                
            // When no row changes, nothing is queued for sync and the caller gets false.
            if (rowsUpdated <= 0)
            {
                LoggerFactory.Logger.LogError("Updating the sticky note failed");
                return false;
            }

            ContentMarkupDAO cmDAO = CustomDataStore.Instance.LoadContentMarkupDAOByID(stickyNote.Content_markup_id);

            //check if CloudGateway has initiated a sync.
            //if so, delete the sync_ugc_to_cloud entry pertaining to this sticky, and add a new entry.
            CustomDataStore.Instance.DeleteInitiatedSyncUgcToCloud(TodoClientStore.Instance.GetDataStore(), cmDAO.Entity_guid);

            //Send to Cloud
            bool queued = StoreInUgcToCloud(stickyNote.Content_markup_id, cmDAO.Entity_guid);
            // Analytics receives the length of the note's ToString text; the method returns
            // whether the sync entry was queued.
            AnalyticsLogger.LogUpdateStickyAction(stickyNote.ToString().Length);
          
            return queued;
        }

        /// <summary>
        /// A null note or one with no stored Id returns false without touching any store. The note
        /// leaves Stickies only after the transaction reports success.
        /// </summary>
        public bool DeleteStickyNote(EnhancedStickyNoteDAO note)
        {
            if (note == null || note.Id <= 0)
            {
                return false;
            }

            bool success = BookReaderStore.Instance.GetDataStore().ExecuteStatementInTransaction(() => DeleteSticky(note));
            if (!success)
            {
                LoggerFactory.Logger.LogError("Deleting the sticky note failed");
                return false;
            }

            this.Stickies.Remove(note);

            if (note.Highlight_id < 0)
            {
                AnalyticsLogger.LogDeleteStickyWithoutHighlight();
            }
            else
            {
                AnalyticsLogger.LogDeleteStickyWithHighlight();
            }
            
            this.Refresh();

            return true;
        }

        /// <summary>
        /// Soft delete: the markup row stays with its status set to Deleted, then any initiated
        /// sync for its guid is removed and a new sync entry is queued; that queueing result is
        /// what DeleteStickyNote checks.
        /// </summary>
        private bool DeleteSticky(EnhancedStickyNoteDAO note)
        {

            BookReaderStore.Instance.UpdateContentMarkupDAO(note.Content_markup_id, "status", (int)ContentMarkupStatus.Deleted);
            ContentMarkupDAO cmDAO = CustomDataStore.Instance.LoadContentMarkupDAOByID(note.Content_markup_id);
            //Remove existing sync_ugc_to_cloud
            CustomDataStore.Instance.DeleteInitiatedSyncUgcToCloud(TodoClientStore.Instance.GetDataStore(), cmDAO.Entity_guid);

            return StoreInUgcToCloud(note.Content_markup_id, cmDAO.Entity_guid);

        }

        #endregion

        #region private helpers
        /// <summary>
        /// Half-open test: true when a &lt;= z &lt; b.
        /// </summary>
        private bool IsInBetween(int a, int b, int z)
        {
            bool ret = false;

            if (a <= z && z < b)
            {
                ret = true;
            }

            return ret;
        }
        /// <summary>
        /// The first call on an empty list accepts its value as is. Afterwards each test inside Any
        /// advances the candidate by one, and the loop repeats until no stored position claims it;
        /// the decrement undoes the last step. With one stored 100 and input 120, tests on 120 to
        /// 148 fall in [52, 149), the test on 149 fails leaving 150, so 149 is stored and returned.
        /// Input 10 fails at once and returns 10.
        /// </summary>
        public int GetNextFreePosition(int originalValue)
        {
            if (!this._positions.Any())
            {
                this._positions.Add(originalValue);
                return originalValue;
            }

            while (this._positions.Any(x => this.IsInBetween(x - (_dockedStickyHeight), x + (_dockedStickyHeight + 1), originalValue++)))
            {
            }

            this._positions.Add(--originalValue);
            return originalValue;
        }
        #endregion

        /// <summary>
        /// Debug summary of the page, ids, notes and taken positions.
        /// </summary>
        public override string ToString()
        {
            return String.Format("PageNo: {0}, ContentId: {1}, ContentPageId: {2}, Stickies: {3}, Positions: {4}", PageNo, ContentId, ContentPageId, string.Join(", ", Stickies), string.Join(", ", _positions));
        }
    }
}

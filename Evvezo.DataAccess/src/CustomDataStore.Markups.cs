/*
 * Stores and removes a reader's annotations and book data across the book reader, journal and
 * content manager stores. Each bookmark, sticky note or highlight is saved as two rows. One is a
 * generic content_markup row that holds page, product, user, status, version and entity guid. The
 * other is a type-specific row that points back to it through content_markup_id, so inserts create
 * the markup row first and pass its new id on. Writes and cleanups that touch several tables run
 * as lambdas handed to ExecuteStatementInTransaction, which reports one bool; the insert methods
 * then return the content markup id or -1. The remaining methods are single queries: loads by guid
 * or markup id, per-book counts for the current user, and deletes keyed by content id or product
 * id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Evvezo.DataAccess.BookReader;
using Evvezo.DataAccess.ContentManager;
using Massive.SQLite;
using Misc;
using static Misc.Enumerations;

namespace Evvezo.DataAccess
{
    /// Functions here are all business logic data base functions and cannot be found in the
    /// other DAO classes: DataBaseOperationsUtils is reserved for business logic and complicated
    /// queries (for example those requiring more than one DAO class)
    /// Plain add/update/delete/load operations on a single DAO are not be accepted here.
    /// Any examples of a complicated and custom query?
    /// Example: those requiring joins, or more than one table, such as CleanupBookInBookReader and the like.
    public partial class CustomDataStore
    {
        /// <summary>
        /// Returns the first content_markup row whose entity_guid matches, wrapped in a
        /// ContentMarkupDAO, or null when no row matches. No order is given, so if several rows
        /// shared a guid, which one comes back depends on the database.
        /// </summary>
        public ContentMarkupDAO LoadContentMarkupDAOByGuid(string id)
        {
            IEnumerable<dynamic> result = BookReaderStore.Instance.ContentMarkupTable.All("WHERE entity_guid=@0", "", 0, "*", id);

            return result.Select(x => new ContentMarkupDAO(x)).FirstOrDefault();
        }

        #region web links

        /// <summary>
        /// Removes every journal asset web link row for the given asset id and reports true only
        /// when at least one row was deleted. An asset with no links yields false, so false on its
        /// own does not mean an error.
        /// </summary>
        public bool DeleteExistingWebLinks(string webLinkAssetId)
        {
            var rowsDeleted = JournalStore.Instance.JournalAssetWeblinkTable.Delete(null, "journal_asset_id =@0", webLinkAssetId);

            return rowsDeleted > 0;
        }

        #endregion

        /// <summary>
        /// Inserts a content_markup row from the DAO's fields, but takes the type from the
        /// contentMarkupType argument rather than from the DAO, so the caller decides whether the
        /// row is a bookmark, note or highlight. The returned value is the id from
        /// CreateContentMarkupDAO, which the insert methods below check for failure.
        /// </summary>
        private int StoreInContentMarkup(ContentMarkupDAO contentMarkup, int contentMarkupType)
        {
            int contentMarkupId = BookReaderStore.Instance.CreateContentMarkupDAO(contentMarkupType, contentMarkup.Content_id, contentMarkup.Absolute_page_number,
                                                                    contentMarkup.Status, contentMarkup.Version, contentMarkup.Entity_guid, contentMarkup.Device_id,
                                                                    contentMarkup.Created_ts, contentMarkup.Modified_ts, contentMarkup.Product_id, contentMarkup.Product_version, contentMarkup.UserId);

            return contentMarkupId;
        }

        /// <summary>
        /// Writes all columns of the DAO, including its own Content_markup_type_id, back to the
        /// content_markup row with the DAO's Id. Returns the affected row count, which the update
        /// methods compare against -1.
        /// </summary>
        private static int UpdateContentMarkup(ContentMarkupDAO contentMarkup)
        {
            int rowsAffected = BookReaderStore.Instance
                                              .UpdateContentMarkupDAO(contentMarkup.Content_markup_type_id, contentMarkup.Content_id, contentMarkup.Absolute_page_number,
                                                                      contentMarkup.Status, contentMarkup.Version, contentMarkup.Entity_guid, contentMarkup.Device_id,
                                                                      contentMarkup.Created_ts, contentMarkup.Modified_ts, contentMarkup.Product_id, contentMarkup.Product_version, contentMarkup.UserId,
                                                                      contentMarkup.Id);

            return rowsAffected;
        }

        /// <summary>
        /// Creates a bookmark for a page, reusing an existing bookmark markup row when one matches,
        /// and returns the content_markup id it ended on, or -1 when any step fails. Both DAOs must
        /// be new (Id 0); otherwise the lambda returns false and the caller gets -1. Timestamps and
        /// the markup's Entity_guid are written back into the passed objects, so callers see the
        /// values that were stored.
        /// </summary>
        public int InsertBookmarkIntoDataBase(BookmarkDAO bookmark, ContentMarkupDAO contentMarkup)
        {
            IDataStore dataStore = BookReaderStore.Instance.GetDataStore();
            // Set inside the lambda and read after the transaction call. Starting at -1 means a
            // lambda that stops before the lookup still leaves the failure value.
            var content_markup_id = -1;

            var statementToExecute = (new Func<bool>(() =>
            {
                try
                {
                    long timestamp = DateTimeUtils.ConvertToUnixTimeSTamp(DateTime.Now);

                    if ((bookmark.Id != 0) || (contentMarkup.Id != 0))
                        return false;

                    //since both will be created at the same time we can use the same time stamp
                    bookmark.Created_ts = bookmark.Modified_ts = timestamp;
                    contentMarkup.Created_ts = contentMarkup.Modified_ts = timestamp;

                    //The entity guid is being used to sync this customization on the server. 
                    //These can be created/agreed upon by both ends.
                    var entityGuid = !string.IsNullOrEmpty(contentMarkup.Entity_guid)
                                         ? contentMarkup.Entity_guid
                                         : ConstructEntityGuid(UgcType.Bookmark);

                    contentMarkup.Entity_guid = entityGuid;
                    // Looks up an existing bookmark markup for the same product, page and user. A
                    // result of 0 is taken as none found and a new row is inserted; a positive id
                    // is reused. Example: if user U already bookmarked page 12 of product P, that
                    // row's id comes back and no markup insert happens.
                    content_markup_id = BookReaderStore.Instance.SelectContentMarkupId((int) ContentMarkupType.Bookmark,
                                                                        contentMarkup.Product_id,
                                                                        contentMarkup.Absolute_page_number,
                                                                        contentMarkup.UserId);

                    if (content_markup_id == 0)

                        content_markup_id = StoreInContentMarkup(contentMarkup, (int)ContentMarkupType.Bookmark);

                    // Here 0 also counts as failure, whereas the sticky and highlight inserts
                    // reject only negative ids.
                    if (content_markup_id <= 0)
                        return false;

                    //Check to see if bookmark exists
                    var bookmarkDao =
                        BookReaderStore.Instance.LoadBookmarkDAOsByContentMarkupId(content_markup_id).FirstOrDefault();

                    // A bookmark row is added only when none is linked to the markup yet. If one
                    // already exists, nothing is written and the method still succeeds, returning
                    // the existing markup id.
                    if (bookmarkDao == null)
                    {
                        int retVal = AddBookmark(bookmark, content_markup_id);

                        if (retVal <= 0)
                            return false;
                    }

                }
                catch (Exception)
                {
                    // Any exception in the steps above becomes a false result, so it surfaces as
                    // -1 plus an error log rather than reaching the caller.
                    return false;
                }

                return true;
            }));

            // When the transaction call reports false, the id gathered inside the lambda is
            // discarded, and even a markup id already obtained is replaced by -1.
            if (!dataStore.ExecuteStatementInTransaction(statementToExecute))
            {
                content_markup_id = -1;
                LoggerFactory.Logger.LogError("Error writing Bookmarks/ContentMarkup into DB");
            }

            return content_markup_id;
        }

        /// <summary>
        /// Updates a bookmark and its content_markup row together. The pair must already be linked
        /// (bookmarkDao.Content_markup_id equal to contentMarkup.Id); a mismatch makes the lambda
        /// return false and the method log an error and return false. Timestamps are written as
        /// given, so the caller sets Modified_ts. Unlike the insert methods, this lambda has no
        /// try/catch.
        /// </summary>
        public bool UpdateBookmarkIntoDataBase(BookmarkDAO bookmarkDao, ContentMarkupDAO contentMarkup)
        {
            bool boolRetVal = false;
            IDataStore dataStore = BookReaderStore.Instance.GetDataStore();

            var statementToExecute = (new Func<bool>(() =>
            {
                var successful = false;

                if (bookmarkDao.Content_markup_id == contentMarkup.Id)
                {
                    int contentMarkupRowsAffected = UpdateContentMarkup(contentMarkup);

                    // Any count of zero or more passes, so an update that matched no row still
                    // counts as success. Only -1 stops the chain before the bookmark row is
                    // touched.
                    if (contentMarkupRowsAffected > -1)
                    {
                        LoggerFactory.Logger.LogDebug("Updated content_markup table for content_markup_id " +
                                                      contentMarkup.Id);
                        int rowsAffected = UpdateBookmark(bookmarkDao);

                        if (rowsAffected > -1)
                        {
                            LoggerFactory.Logger.LogDebug("Updated bookmark table for id " + bookmarkDao.Id);
                            successful = true;
                        }
                    }
                }

                return successful;
            }));

            if (dataStore.ExecuteStatementInTransaction(statementToExecute))
            {
                boolRetVal = true;
            }
            else
            {
                LoggerFactory.Logger.LogError("There was a problem while trying to update bookmark and content_markup");
            }

            return boolRetVal;
        }

        /// <summary>
        /// Rewrites the name, markup link and both timestamps of the bookmark row with the DAO's
        /// Id, and returns the affected row count.
        /// </summary>
        private static int UpdateBookmark(BookmarkDAO bookmarkDao)
        {
            int rowsAffected = BookReaderStore.Instance
                .UpdateBookmarkDAO(bookmarkDao.Name,
                                   bookmarkDao.Content_markup_id, bookmarkDao.Created_ts, bookmarkDao.Modified_ts,
                                   bookmarkDao.Id);
            return rowsAffected;
        }

        //The passed parameters have been validated before being sent in
        private int AddBookmark(BookmarkDAO bookmark, int content_markup_id)
        {
            // Inserts the bookmark pointing at the given markup id, with the timestamps set by
            // InsertBookmarkIntoDataBase. The new id is returned, and the caller reads a value of
            // 0 or less as failure.
            int bookmarkId = BookReaderStore.Instance.CreateBookmarkDAO(bookmark.Name,
                                                               content_markup_id, bookmark.Created_ts,
                                                               bookmark.Modified_ts);

            return bookmarkId;
        }

        /// <summary>
        /// Loads the bookmarks of the given markup ids in one joined query, ordered by the page
        /// number of their content_markup rows. The ids are formatted into the SQL text with ", "
        /// between them. Example: ids [7, 3] become in (7, 3), and the bookmark on page 2 comes
        /// before the one on page 9.
        /// </summary>
        public ObservableCollection<BookmarkDAO> LoadBookmarkDAOsByContentMarkupIds(IDataStore dataStore,
                                                                            List<int> content_markup_ids)
        {
            var query = string.Format(
                "select bmk.* from bookmark bmk join content_markup cmp on bmk.content_markup_id = cmp.id where bmk.content_markup_id in ({0}) order by cmp.absolute_page_number",
                string.Join(", ", content_markup_ids.ToArray()));

            IEnumerable<dynamic> result = BookReaderStore.Instance.BookmarkTable.Query(query);

            var markups = result.Select(x => new BookmarkDAO(x)).ToList();

            return new ObservableCollection<BookmarkDAO>(markups);
        }

        /// <summary>
        /// Creates a sticky note with its own new content_markup row, without the reuse lookup done
        /// for bookmarks, and returns that markup id, or -1 on failure. Both DAOs must be new, and
        /// their timestamps and the entity guid are written back into the passed objects. When
        /// highlighGuid is non-empty, the note is also linked to that highlight by guid.
        /// </summary>
        public int InsertStickyIntoDataBase(StickyNoteDAO stickyNote, ContentMarkupDAO contentMarkup, string highlighGuid)
        {
            IDataStore dataStore = BookReaderStore.Instance.GetDataStore();
            var content_markup_id = -1;

            var statementToExecute = (new Func<bool>(() =>
            {
                try
                {
                    long timestamp = DateTimeUtils.ConvertToUnixTimeSTamp(DateTime.Now);

                    if ((stickyNote.Id != 0) || (contentMarkup.Id != 0))
                        return false;

                    //since both will be created at the same time we can use the same time stamp
                    stickyNote.Created_ts = stickyNote.Modified_ts = timestamp;
                    contentMarkup.Created_ts = contentMarkup.Modified_ts = timestamp;

                    //The entity guid is being used to sync this customization on the server. 
                    //These can be created/agreed upon by both ends.
                    var entityGuid = !string.IsNullOrEmpty(contentMarkup.Entity_guid)
                                         ? contentMarkup.Entity_guid
                                         : ConstructEntityGuid(UgcType.Note);
                    contentMarkup.Entity_guid = entityGuid;

                    content_markup_id = StoreInContentMarkup(contentMarkup, (int)ContentMarkupType.Note);

                    // Only a negative id is rejected here, so a return of 0 would go on to insert
                    // the sticky against markup id 0.
                    if (content_markup_id < 0)
                        return false;

                    // The link row pairs the highlight's guid with this note's entity guid, both
                    // stamped with the shared timestamp. Its return value is ignored, so the
                    // insert does not depend on it.
                    if (!string.IsNullOrEmpty(highlighGuid))
                    {
                        BookReaderStore.Instance
                                       .CreateContentMarkupLinkDAO(highlighGuid, contentMarkup.Entity_guid, timestamp,
                                                                   timestamp);
                    }

                    // Written last, after the markup row and the optional link, because it needs
                    // content_markup_id.
                    int retVal = AddSticky(stickyNote, content_markup_id);

                    if (retVal < 0)
                    {
                        LoggerFactory.Logger.LogError("Saving the sticky note failed");
                        return false;
                    }
                }
                catch (Exception)
                {
                    return false;
                }

                return true;

            }));

            if (!dataStore.ExecuteStatementInTransaction(statementToExecute))
            {
                content_markup_id = -1;
                LoggerFactory.Logger.LogError("Error writing Stickies/ContentMarkup into DB");
            }

            return content_markup_id;
        }

        /// <summary>
        /// Inserts the sticky note row with its text, position, size, note type and the caller's
        /// timestamps, linked to the given markup id, and returns the new id.
        /// </summary>
        private int AddSticky(StickyNoteDAO sticky, int content_markup_id)
        {
            int stickyId = BookReaderStore.Instance.CreateStickyNoteDAO(content_markup_id,
                                                                    sticky.Text, sticky.Left_position,
                                                                    sticky.Top_position,
                                                                    sticky.Width, sticky.Height,
                                                                    sticky.Created_ts, sticky.Modified_ts, sticky.Note_type);


            return stickyId;
        }

        /// <summary>
        /// Returns the first sticky note whose content_markup_id matches, or null when there is
        /// none.
        /// </summary>
        public StickyNoteDAO LoadStickyDAOByMarkupID(IDataStore dataStore, int id)
        {
            IEnumerable<dynamic> result = BookReaderStore.Instance.StickyNoteTable.All("WHERE content_markup_id=@0", "", 0, "*",  id);

            return result.Select(x => new StickyNoteDAO(x)).FirstOrDefault();
        }

        /// <summary>
        /// Same flow as UpdateBookmarkIntoDataBase: the markup row is updated first, then the
        /// sticky row. True results only when Content_markup_id matches and both counts are above
        /// -1. Timestamps are stored as the caller set them.
        /// </summary>
        public bool UpdateStickyIntoDataBase(StickyNoteDAO sticky, ContentMarkupDAO contentMarkup)
        {
            bool boolRetVal = false;
            IDataStore dataStore = BookReaderStore.Instance.GetDataStore();

            var statementToExecute = (new Func<bool>(() =>
            {

                var successful = false;

                if (sticky.Content_markup_id == contentMarkup.Id)
                {

                    int contentMarkupRowsAffected = UpdateContentMarkup(contentMarkup);

                    if (contentMarkupRowsAffected > -1)
                    {
                        LoggerFactory.Logger.LogDebug("Updated content_markup table for content_markup_id " +
                                                      contentMarkup.Id);
                        int rowsAffected = UpdateSticky(sticky);

                        if (rowsAffected > -1)
                        {
                            LoggerFactory.Logger.LogDebug("Updated sticky table for id " + sticky.Id);
                            successful = true;

                        }
                    }


                }

                return successful;
            }));

            if (dataStore.ExecuteStatementInTransaction(statementToExecute))
            {

                boolRetVal = true;

            }
            else
            {
                LoggerFactory.Logger.LogError("There was a problem while trying to update bookmark and content_markup");
            }

            return boolRetVal;

        }

        /// <summary>
        /// Rewrites every sticky column from the DAO, keyed by its Id, and returns the affected row
        /// count.
        /// </summary>
        private int UpdateSticky(StickyNoteDAO sticky)
        {
            int rowsAffected = BookReaderStore.Instance
                                              .UpdateStickyNoteDAO(sticky.Content_markup_id,
                                                                   sticky.Left_position, sticky.Top_position,
                                                                   sticky.Width, sticky.Height, sticky.Text, sticky.Created_ts, sticky.Modified_ts, sticky.Note_type,
                                                                   sticky.Id);
            return rowsAffected;
        }


        /// <summary>
        /// Creates a highlight with a new content_markup row of type Highlight. It returns the
        /// markup id, not the highlight row id, or -1 on failure. Both DAOs must be new, and their
        /// timestamps and the markup's entity guid are set in place.
        /// </summary>
        public int InsertHighlightIntoDataBase(HighlightDAO highlightDao, ContentMarkupDAO contentMarkup)
        {
            IDataStore dataStore = BookReaderStore.Instance.GetDataStore();
            var content_markup_id = -1;

            var statementToExecute = (new Func<bool>(() =>
            {
                try
                {
                    long timestamp = DateTimeUtils.ConvertToUnixTimeSTamp(DateTime.Now);

                    if (highlightDao.Id != 0 || contentMarkup.Id != 0)
                        return false;

                    //since both will be created at the same time we can use the same time stamp
                    highlightDao.Created_ts = highlightDao.Modified_ts = timestamp;
                    contentMarkup.Created_ts = contentMarkup.Modified_ts = timestamp;

                    //The entity guid is being used to sync this customization on the server. 
                    //These can be created/agreed upon by both ends.
                    var entityGuid = !string.IsNullOrEmpty(contentMarkup.Entity_guid)
                                         ? contentMarkup.Entity_guid
                                         : ConstructEntityGuid(UgcType.Highlight);

                    contentMarkup.Entity_guid = entityGuid;

                    content_markup_id = StoreInContentMarkup(contentMarkup, (int)ContentMarkupType.Highlight);

                    if (content_markup_id < 0)
                        return false;

                    // The highlight row is written after the markup row because it stores the new
                    // content_markup_id; a negative return fails the whole lambda.
                    int retVal = AddHighlight(highlightDao, content_markup_id);

                    if (retVal < 0)
                        return false;
                }

                catch (Exception)
                {
                    return false;
                }

                return true;

            }));

            if (!dataStore.ExecuteStatementInTransaction(statementToExecute))
            {
                content_markup_id = -1;
                LoggerFactory.Logger.LogError("Error writing Highlight/ContentMarkup into DB");
            }

            return content_markup_id;
        }


        //The passed parameters have been validated before being sent in
        private int AddHighlight(HighlightDAO highlightDao, int content_markup_id)
        {
            // Stores the highlight type, text and start and end positions against the markup id,
            // and returns the new highlight id.
            int highlightId = BookReaderStore.Instance.CreateHighlightDAO(content_markup_id, highlightDao.Type,
                                                                      highlightDao.Text,
                                                                      highlightDao.Start_position,
                                                                      highlightDao.End_position,
                                                                      highlightDao.Created_ts, highlightDao.Modified_ts);

            return highlightId;

        }

        /// <summary>
        /// Returns the first highlight for the markup id, or null when there is none.
        /// </summary>
        public HighlightDAO LoadHighlightDAOByMarkupID(IDataStore dataStore, int id)
        {
            IEnumerable<dynamic> result = BookReaderStore.Instance.HighlightTable.All("WHERE content_markup_id=@0", "", 0, "*",  id);

            return result.Select(x => new HighlightDAO(x)).FirstOrDefault();
        }

        /// <summary>
        /// Counts the current user's highlight markup rows for a product, only those with status 1.
        /// The user comes from DeviceUtils.UserId rather than from an argument. The scalar is
        /// converted with Convert.ToInt32, so no rows gives 0.
        /// </summary>
        public int GetHighlightCountForBook(string productId)
        {
            var count =
                BookReaderStore.Instance.ContentMarkupTable.Scalar(
                    "Select count(*) from content_markup WHERE product_id=@0 AND content_markup_type_id=@1 AND user_id=@2 and status=1",
                    productId, ContentMarkupType.Highlight, DeviceUtils.UserId);
            return Convert.ToInt32(count);
        }

        /// <summary>
        /// Same count as for highlights but for note markup rows, so sticky notes are counted
        /// through their content_markup rows rather than the sticky note rows themselves.
        /// </summary>
        public int GetNotesCountForBook(string productId)
        {
            var count =
                BookReaderStore.Instance.ContentMarkupTable.Scalar(
                    "Select count(*) from content_markup WHERE product_id=@0 AND content_markup_type_id=@1 AND user_id=@2 and status=1",
                    productId, ContentMarkupType.Note, DeviceUtils.UserId);

            return Convert.ToInt32(count);
        }

        /// <summary>
        /// Counts the user's anchor_term rows with status 1 for the product, skipping those whose
        /// entity_guid is empty. Unlike the two counts above, it reads anchor_term, not
        /// content_markup.
        /// </summary>
        public int GetLinksCountForBook(string productId)
        {
            var count =
                BookReaderStore.Instance.AnchorTermTable.Scalar(
                    "Select count(*) from anchor_term WHERE product_id=@0 AND user_id=@1 and status=1 AND entity_guid<>''",
                    productId, DeviceUtils.UserId);

            return Convert.ToInt32(count);
        }
        /// <summary>
        /// Updates a highlight and its markup row together. Unlike the bookmark and sticky updates,
        /// it stamps both Modified_ts fields with one time taken before the transaction starts and
        /// leaves Created_ts as it was. The stamps are set on the passed objects only when the ids
        /// match.
        /// </summary>
        public bool UpdateHighlightIntoDataBase(HighlightDAO highlightDao, ContentMarkupDAO contentMarkup)
        {
            bool boolRetVal = false;
            IDataStore dataStore = BookReaderStore.Instance.GetDataStore();
            long timestamp = DateTimeUtils.ConvertToUnixTimeSTamp(DateTime.Now);

            var statementToExecute = (new Func<bool>(() =>
            {

                var successful = false;

                if (highlightDao.Content_markup_id == contentMarkup.Id)
                {
                    contentMarkup.Modified_ts = highlightDao.Modified_ts = timestamp;
                    int contentMarkupRowsAffected = UpdateContentMarkup(contentMarkup);

                    if (contentMarkupRowsAffected > -1)
                    {
                        LoggerFactory.Logger.LogDebug("Updated content_markup table for content_markup_id " +
                                                      contentMarkup.Id);
                        // Runs only after the markup update returned a count above -1, and zero
                        // rows here still count as success.
                        int rowsAffected = UpdateHighlight(highlightDao);

                        if (rowsAffected > -1)
                        {
                            LoggerFactory.Logger.LogDebug("Updated highlight table for id " + highlightDao.Id);
                            successful = true;

                        }
                    }
                }

                return successful;

            }));

            if (dataStore.ExecuteStatementInTransaction(statementToExecute))
            {

                boolRetVal = true;

            }
            else
            {
                LoggerFactory.Logger.LogError("There was a problem while trying to update highlight and content_markup");
            }

            return boolRetVal;
        }

        /// <summary>
        /// Loads every row with the product id from whichever table is passed and maps each one to
        /// a book reader ContentDAO. The table therefore needs a product_id column and the columns
        /// ContentDAO reads. Returns an empty list when nothing matches.
        /// </summary>
        public List<BookReader.ContentDAO> GetContentById(DynamicModel table, string productId)
        {
            IEnumerable<dynamic> result = table.All("WHERE product_id=@0", "", 0, "*", productId);

            var list = result.Select(x => new BookReader.ContentDAO(x)).ToList();

            return new List<BookReader.ContentDAO>(list);
        }


        /// <summary>
        /// Removes a book's content manager rows in one transaction, using book.Id for the
        /// content-keyed tables and productId for the license. Any exception makes the lambda
        /// return false. The bool from each delete helper is ignored, so a table with no matching
        /// rows does not fail the cleanup.
        /// </summary>
        public bool CleanupBookInContentManager(string productId, ContentManager.ContentDAO book)
        {
            IDataStore dataStore = ContentManagerStore.Instance.GetDataStore();

            var cleanupResult = dataStore.ExecuteStatementInTransaction(new Func<bool>(() =>
            {

                bool retVal = true;

                try
                {
                    ContentManagerStore.Instance.DeleteActivityContentDAOByContentId(book.Id);

                    // The content's id is passed here as the app_content_id.
                    DeleteAppContentAvDAOByAppContentId(book.Id);

                    DeleteAppContentDAOByContentId(book.Id);

                    // Also clears attribute rows that mark this content as the book now being
                    // read. These are matched by attribute value rather than by app content id.
                    DeleteAppAvDAOByNowReading(book.Id);

                    // The content row goes after the rows keyed to its id; the license, keyed by
                    // product id, goes last.
                    ContentManagerStore.Instance.DeleteContentDAO(book.Id);

                    DeleteProductLicenseByProductId(productId);
                }
                catch (Exception)
                {
                    retVal = false;
                }

                return retVal;
            }));

            return cleanupResult;
        }

        /// <summary>
        /// Deletes the attribute rows of one app content id and returns true only when at least one
        /// row was removed.
        /// </summary>
        public bool DeleteAppContentAvDAOByAppContentId(int appContentId)
        {
            var rowsAffected = ContentManagerStore.Instance.AppContentAvTable
                                                           .Delete(null, "WHERE app_content_id=@0", appContentId);

            return rowsAffected > 0;
        }

        /// <summary>
        /// Deletes app content rows by content id and returns true only when any row was removed.
        /// </summary>
        public bool DeleteAppContentDAOByContentId(int contentId)
        {
            var rowsAffected = ContentManagerStore.Instance.AppContentTable.Delete(null, "WHERE content_id=@0",
                contentId);

            return rowsAffected > 0;

        }

        /// <summary>
        /// Returns true only when at least one matching attribute row was deleted.
        /// </summary>
        public bool DeleteAppAvDAOByNowReading(int id)
        {
            // Matches the "NowReadingBookID" attribute whose value is this content id.
            var rowsAffected = ContentManagerStore.Instance.AppContentAvTable
                                                           .Delete(null,
                                                               "WHERE attribute_name=@0 AND attribute_value=@1",
                                                               "NowReadingBookID", id);

            return rowsAffected > 0;

        }

        /// <summary>
        /// Deletes all product license rows for the product, returning false when there were none.
        /// </summary>
        public bool DeleteProductLicenseByProductId(string productId)
        {
            var rowsAffected = ContentManagerStore.Instance.ProductLicenseTable.Delete(null, "WHERE product_id=@0",
                productId);

            return rowsAffected > 0;

        }

        /// <summary>
        /// Runs the glossary cleanup for one product in its own transaction. A null data store
        /// returns false without touching anything, and an exception is logged and turned into
        /// false.
        /// </summary>
        public bool CleanupGlossaryUsingTransaction(string productId)
        {
            IDataStore dataStore = BookReaderStore.Instance.GetDataStore();

            if (dataStore == null)
                return false;

            var cleanupResult = dataStore.ExecuteStatementInTransaction(new Func<bool>(() =>
            {
                try
                {
                    CleanUpGlossary(productId);
                }
                catch (Exception e)
                {
                    LoggerFactory.Logger.LogError("Error while trying to clean glossaries: " + e);
                    return false;
                }
                return true;
            }));

            return cleanupResult;
        }

        /// <summary>
        /// The four tables are cleared in this order: glossary properties, glossary pages, then
        /// definitions, then the glossaries themselves, with each statement taking the product id.
        /// </summary>
        private void CleanUpGlossary(string productId){
            
            // Each _delete template gets "@0" in place of {0}, so the product id is bound as the
            // statement's first parameter. Exceptions are not caught here; both callers wrap this
            // call in a try/catch inside their transaction lambda.
            BookReaderStore.Instance.GlossaryPropertyTable.Execute(
                    string.Format(_deleteGlossaryPropertyOnBookCleanup, "@0"), productId);

            BookReaderStore.Instance.GlossaryPageTable.Execute(
                    string.Format(_deleteGlossaryPageOnBookCleanup, "@0"), productId);

                BookReaderStore.Instance.DefinitionTable.Execute(
                    string.Format(_deleteDefinitionOnBookCleanup, "@0"), productId);

                BookReaderStore.Instance.GlossaryTable.Execute(
                    string.Format(_deleteGlossaryOnBookCleanup, "@0"), productId);
        }
        /// <summary>
        /// Deletes all book reader data of a book in one transaction: markups and their children,
        /// app content, pages, sections, links, glossaries, flashcards and finally the content row.
        /// A null data store, or any exception outside the lambda, gives false. Exceptions inside
        /// the lambda are logged and make it return false.
        /// </summary>
        public bool CleanupBookInBookReader(string productId, BookReader.ContentDAO book)
        {
            try
            {
                IDataStore dataStore = BookReaderStore.Instance.GetDataStore();

                if (dataStore == null)
                    return false;

                var cleanupResult = dataStore.ExecuteStatementInTransaction(new Func<bool>(() =>
                {
                    bool retVal = true;
                    
                    try
                    {
                        // Type-specific markup rows are removed before the content_markup rows
                        // they point to.
                        BookReaderStore.Instance.StickyNoteTable.Execute(
                            string.Format(_deleteStickyOnBookCleanup, "@0"), book.Id);

                        BookReaderStore.Instance.HighlightTable.Execute(
                            string.Format(_deleteHighlightOnBookCleanup, "@0"), book.Id);

                        BookReaderStore.Instance.BookmarkTable.Execute(
                            string.Format(_deleteBookmarksOnBookCleanup, "@0"), book.Id);

                        BookReaderStore.Instance.ContentMarkupTable.Execute(
                            string.Format(_deleteContentMarkupOnBookCleanup, "@0"), book.Id);

                        // The content-keyed statements take book.Id; the glossary and
                        // flashcards ones below take the product id.
                        BookReaderStore.Instance.AppContentAvTable.Execute(
                            string.Format(_deleteAppContentAvOnBookCleanup, "@0"), book.Id);

                        BookReaderStore.Instance.AppContentTable.Execute(
                            string.Format(_deleteAppContentOnBookCleanup, "@0"), book.Id);

                        BookReaderStore.Instance.ContentPageTable.Execute(
                            string.Format(_deleteContentPageOnBookCleanup, "@0"), book.Id);
                        
                        BookReaderStore.Instance.ContentSectionTable.Execute(
                            string.Format(_deleteContentSectionOnBookCleanup, "@0"), book.Id);
                        
                        BookReaderStore.Instance.LinkPropertiesPageTable.Execute(
                            string.Format(_deleteLinkPropertiesOnBookCleanup, "@0"), book.Id);

                        BookReaderStore.Instance.SectionLinksTable.Execute(
                            string.Format(_deleteSectionsLinksOnBookCleanup, "@0"), book.Id);
                        
                        BookReaderStore.Instance.LinkPagesTable.Execute(
                            string.Format(_deleteLinkPagesOnBookCleanup, "@0"), book.Id);

                        BookReaderStore.Instance.SectionTable.Execute(
                            string.Format(_deleteSectionsOnBookCleanup, "@0"), book.Id);

                        BookReaderStore.Instance.LinkTable.Execute(
                            string.Format(_deleteLinksOnBookCleanup, "@0"), book.Id);

                        // Runs inside this transaction, not in the separate one that
                        // CleanupGlossaryUsingTransaction opens.
                        CleanUpGlossary(productId);

                        BookReaderStore.Instance.FlashcardsTable.Execute(
                            string.Format(_deleteFlashcardsOnBookCleanup, "@0"), productId);

                        // The content row goes last, after every statement keyed by its id.
                        BookReaderStore.Instance.ContentTable.Execute(
                            string.Format(_deleteContentOnBookCleanup, "@0"), book.Id);

                    }
                    catch (Exception e)
                    {
                        retVal = false;
                        LoggerFactory.Logger.LogError("Error while trying to clean up book in reader: " + e);
                    }

                    return retVal;

                }));

                // The && short-circuits, so anchor term cleanup runs only after the transaction
                // reported success, and outside that transaction. If the anchor cleanup returns
                // false, the whole method reports false even though the transaction already
                // succeeded.
                return cleanupResult && CleanAnchorTermByProductID(productId);

            }
            catch (Exception e)
            {
                LoggerFactory.Logger.LogError(e);
                return false;
            }
        }
    }
}

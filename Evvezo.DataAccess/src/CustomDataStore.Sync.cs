using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Evvezo.DataAccess.BookReader;
using Evvezo.DataAccess.TodoClient;
using Evvezo.Storage;
using Misc;

namespace Evvezo.DataAccess
{
    public partial class CustomDataStore
    {
        #region Note / Highlight Methods

        public System.Tuple<int, int> GetHighlightData(string stickyContentMarkupGuid)
        {
            // The query text is used as-is, so the guid binds to its only placeholder.
            var result = BookReaderStore.Instance.HighlightTable.Query(GetAssociatedHighlightByContentMarkupQuery, stickyContentMarkupGuid);

            // The projection is lazy; rows are converted only when FirstOrDefault enumerates them.
            var mappedData = result.Select(x => new Tuple<int, int>((int)x.id, (int)x.type));

            // Returns the first row as (id, type), or null when the query yields no rows.
            return mappedData.FirstOrDefault();
        }

        #endregion

        #region Sync Methods

        public bool CheckIfSyncIsNeededForBook(string productId)
        {
            var result = TodoClientStore.Instance.SyncUgcToCloudTable.Scalar(CheckIfSyncIsNeededForBookQuery, productId, (int)Misc.Enumerations.UGCToCloudSyncStatus.READY);
            // A null scalar counts as 0, so the result is true only when the value converts to a
            // positive number.
            return Convert.ToInt32(result ?? 0) > 0;
        }

        private IEnumerable<SyncUgcToCloudDAO> GetSyncUgcToCloudDAOForProductId(
            string templatedQuery,
            string productId, 
            string entityType)
        {
            // Fills the template's three slots in the order of the arguments below: product id,
            // READY status, entity type.
            var queryStatement = string.Format(templatedQuery, "@0", "@1", "@2");
            var rawResult = TodoClientStore.Instance.SyncUgcToCloudTable.Query(queryStatement,
                                                             productId,
                                                             (int)Misc.Enumerations.UGCToCloudSyncStatus.READY,
                                                             entityType);
            // Each row is wrapped in a SyncUgcToCloudDAO only when the caller enumerates the
            // result.
            var syncUgcToCloudDao = rawResult.Select(x => new SyncUgcToCloudDAO(x));

            return syncUgcToCloudDao;
        }

        public int SetSyncableObjectVersionForGuid(int version, string entityGuid, int ugcType)
        {

            int result = -1;

            // Note and highlighter types share the content-markup version query, and anchor terms
            // use their own. Any other type skips the update and returns -1.
            switch ((Misc.Enumerations.UgcType)ugcType)
            {
                case (Misc.Enumerations.UgcType.NOTE_WITH_QUOTE):
                case (Misc.Enumerations.UgcType.NOTE_WITHOUT_QUOTE):
                case (Misc.Enumerations.UgcType.HIGHLIGHTER):
                    result = UpdateUgcVersion(UpdateContentMarkupVersionQuery, version, entityGuid);
                    break;
                case (Misc.Enumerations.UgcType.ANCHOR_TERM):
                    result = UpdateUgcVersion(UpdateAnchorTermVersionQuery, version, entityGuid);
                    break;
            }

            return result;
        }

        private int UpdateUgcVersion(string templatedQuery, int version, string entityGuid)
        {
            // "@0" binds the version and "@1" the guid, matching the Execute argument order.
            var updateQuery = string.Format(templatedQuery, "@0", "@1");
            // Both version queries run through ContentMarkupTable's Execute, and its return value
            // is passed back unchanged.
            return BookReaderStore.Instance.ContentMarkupTable.Execute(updateQuery, version, entityGuid);
        }

        public int SetSyncableObjectsStatusForGuid(
            IDataStore dataStore,
            List<string> entityGuidList)
        {
            return UpdateSyncableObjectStatus(UpdateSyncUgcToCloudStatusQuery,
                                              entityGuidList);
        }

        private int UpdateSyncableObjectStatus(string templatedQuery, List<string> entityGuidList)
        {
            // An empty list returns 0 before any SQL is built.
            if (entityGuidList.Count <= 0)
            {
                return 0;
            }

            var guidSetList = new StringBuilder();
            var parameters = new List<object>();

            // Each guid gets its own placeholder numbered by its index, e.g. three guids give
            // "@0,@1,@2,", with parameters [g0, g1, g2].
            foreach (var item in entityGuidList)
            {
                guidSetList.Append("@" + parameters.Count);
                guidSetList.Append(",");
                parameters.Add(item);
            }

            // Drops the trailing comma left by the loop, giving "@0,@1,@2".
            guidSetList.Remove(guidSetList.Length - 1, 1);
            // The INITIATED status is written into the SQL text as an integer, and only the guids
            // are bound as parameters.
            var updateQuery = string.Format(templatedQuery,
                (int)Misc.Enumerations.UGCToCloudSyncStatus.INITIATED,
                guidSetList);

            return TodoClientStore.Instance.SyncUgcToCloudTable.Execute(updateQuery, parameters.ToArray());
        }

        public int DeleteInitiatedSyncUgcToCloud(IDataStore dataStore, string entityGuid)
        {
            var deletedSyncStatusId = -1;

            // The lambda returns whether the delete removed any row. The count is captured in
            // deletedSyncStatusId so it can leave the closure, and it stays -1 if the lambda never
            // runs.
            dataStore.ExecuteStatementInTransaction(() =>
            {
                // Matches on the guid and the READY status, so rows with other statuses are left
                // in place.
                deletedSyncStatusId = DeleteSyncUgcByGuidAndStatus(DeleteSyncUgcToCloudStatusQuery,
                                                                   entityGuid,
                                                                   (int)Misc.Enumerations.UGCToCloudSyncStatus.READY);
                return (deletedSyncStatusId > 0);
            });

            return deletedSyncStatusId;
        }

        private int DeleteSyncUgcByGuidAndStatus(string templatedQuery, string entityGuid, int syncStatus)
        {
            // "@0" binds the guid and "@1" the status, in the order passed to Execute.
            var deleteQuery = string.Format(templatedQuery, "@0", "@1");

            return TodoClientStore.Instance.SyncUgcToCloudTable.Execute(deleteQuery, entityGuid, syncStatus);
        }

        #endregion

        #region Helper methods

        public int CreateContentMarkupDAO(IDataStore dataStore,
                                          int content_markup_type_id,
                                          int content_id,
                                          int absolute_page_number,
                                          long created_ts,
                                          long modified_ts,
                                          string product_id,
                                          int product_version,
                                          string entity_Guid,
                                          int status,
                                          int user_id)
        {
            // The anonymous object's property names become the column names for Insert, so the
            // entity_Guid parameter is renamed to entity_guid here.
            var contentMarkupDao = new
                {
                    content_markup_type_id = content_markup_type_id,
                    content_id = content_id,
                    absolute_page_number = absolute_page_number,
                    created_ts = created_ts,
                    modified_ts = modified_ts,
                    product_id = product_id,
                    product_version = product_version,
                    entity_guid = entity_Guid,
                    status = status,
                    user_id = user_id,

                };

            // Returns whatever int Insert produces for the new row.
            return BookReaderStore.Instance.ContentMarkupTable.Insert(contentMarkupDao);
        }

        /// <summary>
        /// Builds "deviceId-typeName-timestamp". Anchor terms use the literal "anchorTerm", and
        /// every other type takes its name from GetUgcType.
        /// </summary>
        public static string ConstructEntityGuid(Misc.Enumerations.UgcType ugcType)
        {
            var ugcTypeName = string.Empty;

            if (ugcType == Misc.Enumerations.UgcType.ANCHOR_TERM)
            {
                ugcTypeName = "anchorTerm";
            }
            else
            {
                ugcTypeName = Misc.Enumerations.GetUgcType(ugcType);
            }

            // Two calls for the same type on one device that get the same timestamp value produce
            // identical strings.
            var entityGuid = string.Format("{0}-{1}-{2}",
                                          DeviceUtils.DeviceId,
                                          ugcTypeName,
                                          DateTimeUtils.ConvertToUnixTimeSTamp(DateTime.Now));
            return entityGuid;
        }

        public string GetContentMarkupGuidByHighlightId(int highlightId)
        {
            var scalar = BookReaderStore.Instance.ContentMarkupTable.Scalar(GetContentMarkupGuidByHighlightIdQuery, highlightId);
            // A direct cast: a null scalar becomes a null string.
            return (string)scalar;
        }

        public int GetContentMarkupIDByHighlightId(IDataStore dataStore, int highlightId)
        {
            var scalar = BookReaderStore.Instance.ContentMarkupTable.Scalar(GetContentMarkupIDByHighlightIdQuery, highlightId);
            // Unboxing requires a boxed int. A null scalar throws NullReferenceException, and
            // another numeric type such as long throws InvalidCastException.
            return (int)scalar;
        }

        public ContentMarkupDAO LoadContentMarkupDAOByID(int id)
        {
            var queryStatement = "WHERE id=@0";
            // The id is the only bound argument and fills "@0" in the WHERE clause.
            var rawResult = BookReaderStore.Instance.ContentMarkupTable.All(queryStatement,"",0,"*",id);

            var ContentMarkupDAO = rawResult.Select(x => new ContentMarkupDAO(x));

            // Returns the first matching row as a DAO, or null when no row has that id.
            return ContentMarkupDAO.FirstOrDefault();
        }

        public IEnumerable<ContentDAOView> LoadContentPageTitleDAOs(string productId)
        {
            var qry = "select name,thumbnail_dir_path from content where product_id=@0";
            var rawResult = BookReaderStore.Instance.ContentTable.Query(qry, productId);

            // Maps each row's name and thumbnail_dir_path, lazily, into a view object.
            var contentPageDao = rawResult
                .Select(x => new ContentDAOView()
                {
                    BookTitle = x.name,
                    ThumbnailDirectoryPath = x.thumbnail_dir_path
                });

            return contentPageDao;
        }

        public IEnumerable<BookMarkDAOView> LoadCustomBookmarkDAOs(string productId, int userId)
        {
            // Joins each bookmark to its content_markup row and filters by type, status, product
            // and user.
            var qry = @"SELECT b.name,b.content_markup_id,cm.absolute_page_number,cm.entity_guid,b.created_ts 
                FROM bookmark b, content_markup cm 
                WHERE b.content_markup_id=cm.id 
                AND cm.content_markup_type_id =@0
                AND cm.status =@1
                AND cm.product_id =@2
                AND cm.user_id =@3";
            // Positional values: 3 for the markup type id, 1 for the status, then the product id
            // and user id.
            var rawResult = BookReaderStore.Instance.BookmarkTable.Query(qry, 3, 1, productId, userId);

            var mappedResult = rawResult
                .Select(x => new BookMarkDAOView()
                    {
                        Name = x.name,
                        ContentMarkupId = (int)(x.content_markup_id ?? 0),
                        PageIndex = (int)(x.absolute_page_number ?? 0),
                        BookmarkGUID = x.entity_guid,
                        CreatedTimestamp = x.created_ts

                    });

            return mappedResult;
        }

        #endregion
    }
}

/*
 * Stores and removes smartlink records across four tables through the BookReaderStore singleton:
 * anchor terms, media links, media link properties and anchor position pages. Insertion runs as
 * one store transaction. It reuses an anchor term with the same entity guid or inserts a new one,
 * then passes the term id as the foreign key to the media link and page rows, and the media link
 * id to the property rows. Cleanup loads one term by guid, or every term of a product, and deletes
 * each term's child rows before the term itself inside a transaction. The last method creates or
 * updates a user row from a dynamic sync payload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Evvezo.DataAccess.BookReader;

namespace Evvezo.DataAccess
{
    public partial class CustomDataStore
    {
        /// <summary>
        /// Returns null for a null id and when no anchor_term row matches entity_guid. The
        /// dataStore argument is not used, because the lookup always goes through AnchorTermTable.
        /// </summary>
        public AnchorTermDAO LoadAnchorTermDAOByGuid(IDataStore dataStore, string id)
        {
            if (id == null)
                return null;

            var row = BookReaderStore.Instance.AnchorTermTable.Single("entity_guid=@0", id);

            if (row != null)
                return new AnchorTermDAO(row);
            else
                return null;
        }

        public bool InsertSmartlinkIntoDB(AnchorTermDAO anchorTermDao, MediaLinkDAO medialinkDAO,
            List<MediaLinkPropertiesDAO> mediaLinkPropertiesDAOs, List<AnchorPosPageDAO> posPageDaos)
        {
            // InsertAnchorTerm is the transaction body, so any false it returns comes back here as
            // a false result, which is logged.
            var transactionResult = BookReaderStore.Instance.GetDataStore().ExecuteStatementInTransaction(
                () => InsertAnchorTerm(anchorTermDao, medialinkDAO, mediaLinkPropertiesDAOs, posPageDaos));
            
            if (transactionResult == false)
            {
                Misc.LoggerFactory.Logger.LogError("Error while trying to store smartlink into DB");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns false when the term id or the media link id is not positive, or when no page row
        /// gets a positive id. Property rows that all fail only produce a warning.
        /// </summary>
        public bool InsertAnchorTerm(AnchorTermDAO anchorTermDao, MediaLinkDAO medialinkDAO, List<MediaLinkPropertiesDAO> mediaLinkPropertiesDAOs, List<AnchorPosPageDAO> posPageDaos)
        {
            // The -1 sentinel means no reusable term was found. A null or empty guid skips the
            // lookup, so a new term row is always inserted; for example, guid "x" matching
            // existing id 7 makes 7 the saved id and skips the insert.
            var anchorTermIdSaved = -1;
            if (!string.IsNullOrEmpty(anchorTermDao.EntityGuid))
            {
                var existingAnchorDao = LoadAnchorTermDAOByGuid(BookReaderStore.Instance.GetDataStore(),anchorTermDao.EntityGuid);
                if (existingAnchorDao != null)
                {
                    anchorTermIdSaved = existingAnchorDao.Id;
                }
            }
            if(anchorTermIdSaved <= 0) 
                anchorTermIdSaved = InsertIntoAnchorTerm(anchorTermDao);
            // The id is written back onto the caller's DAO even when it is not positive.
            anchorTermDao.Id = anchorTermIdSaved;
            if (anchorTermIdSaved <= 0)
                return false;
            // The media link is tied to the reused or newly inserted term.
            medialinkDAO.TermId = anchorTermIdSaved;
            var mediaLinkId = InsertIntoMediaLink(medialinkDAO);
            if (mediaLinkId <= 0) 
                return false;

            var mediaLinkPropertiesIds = InsertIntoMediaLinkProperties(mediaLinkPropertiesDAOs, mediaLinkId);
            // All is true for an empty list, so an empty properties list also logs this warning.
            if (mediaLinkPropertiesIds.All(p => p <= 0))
            {
                Misc.LoggerFactory.Logger.LogWarning("No media link properties inserted for mediaLinkId:" + mediaLinkId);
            }
            
            var posPagesIds = InsertIntoAnchorPosPage(posPageDaos, anchorTermIdSaved);
            
            // An empty posPageDaos list makes All true, so the method returns false. A single
            // positive id among failed inserts counts as success.
            if (posPagesIds.All(p => p <= 0))
                return false;
            
            

            return true;
        }

        private int InsertIntoAnchorTerm(AnchorTermDAO anchorTermDao)
        {
            var bookReaderStore = BookReaderStore.Instance;
            // Every DAO field is forwarded, and the store's return value becomes the term id;
            // callers treat values of 0 or less as failure.
            var anchorTermId = bookReaderStore.CreateAnchorTermDAO(anchorTermDao.EntityGuid, anchorTermDao.TermName, anchorTermDao.CreatedTs,
                anchorTermDao.ModifiedTs, anchorTermDao.ProductId, anchorTermDao.ProductVersion, anchorTermDao.PronunciationUrl,
                anchorTermDao.SourceType, anchorTermDao.SectionName, anchorTermDao.TermType, anchorTermDao.PageLabelRange, anchorTermDao.TermRegion, anchorTermDao.Status, anchorTermDao.Version, anchorTermDao.UserId);
            return anchorTermId;
        }

        private List<int> InsertIntoAnchorPosPage(List<AnchorPosPageDAO> anchorPosPageDaos, int anchorTermId)
        {
            var bookReaderStore = BookReaderStore.Instance;
            var anchorPosPageIdsInserted = new List<int>();
            // Inserts one row per page in input order, so the returned ids line up with the input
            // list. Empty input gives an empty list.
            foreach (var anchorpos in anchorPosPageDaos)
            {
                anchorPosPageIdsInserted.Add(bookReaderStore.CreateAnchorPosPageDAO(anchorpos.PageNumber, anchorTermId));
            }
            return anchorPosPageIdsInserted;
        }

        private int InsertIntoMediaLink(MediaLinkDAO mediaLinkDao)
        {
            var bookReaderStore = BookReaderStore.Instance;

            var mediaLinkId = bookReaderStore.CreateMediaLinkDAO(mediaLinkDao.AssetType, mediaLinkDao.Target, mediaLinkDao.CreatedTs,
                mediaLinkDao.ModifiedTs, mediaLinkDao.TermId, mediaLinkDao.Title);
            return mediaLinkId;
        }

        private List<int> InsertIntoMediaLinkProperties(List<MediaLinkPropertiesDAO> mediaLinkPropertiesDaos, int mediaLinkId)
        {
            var bookReaderStore = BookReaderStore.Instance;

            var mediaLinkPropertiesIdsInserted = new List<int>();
            // Each property is inserted separately under the same media link id, and the result
            // keeps input order.
            foreach (var medialinkProperty in mediaLinkPropertiesDaos)
            {
                mediaLinkPropertiesIdsInserted.Add(bookReaderStore.CreateMediaLinkProepertiesDAO(medialinkProperty.Name, medialinkProperty.Value, medialinkProperty.CreatedTs, medialinkProperty.ModifiedTs, mediaLinkId));
            }
            return mediaLinkPropertiesIdsInserted;
        }

        /// <summary>
        /// Builds unsaved page DAOs from the numbers and skips entries of -1; for example [3, -1,
        /// 5] yields pages 3 and 5.
        /// </summary>
        public List<AnchorPosPageDAO> GetAnchorPosPageDAOsFromPageNumbers(List<int> pageNumbers, string productId)
        {
            var anchorPosPages = new List<AnchorPosPageDAO>();
            var bookReaderStore = BookReaderStore.Instance;
            var contentId = bookReaderStore.SelectContentIdByProductId(productId);
            var contentPages = new List<ContentPageDAO>(CustomDataStore.Instance.GetContentPagesForBook(contentId));
            foreach (var pageNumber in pageNumbers)
            {
                var tempPageNumber = pageNumber;
                if(tempPageNumber == -1)
                    continue;
                anchorPosPages.Add(new AnchorPosPageDAO()
                {
                    PageNumber = tempPageNumber
                });
            }
            return anchorPosPages;
        }

        //clean all anchor terms related to product_id
        public bool CleanAnchorTermByProductID(string productId)
        {
            var store = BookReaderStore.Instance.GetDataStore();
            if (!string.IsNullOrEmpty(productId))
            {

                var anchorterms =
                    BookReaderStore.Instance.AnchorTermTable.All(" where product_id=@0", string.Empty, 0, "*", productId);
                var anchorTermDaos =
                    anchorterms.Select(p => new AnchorTermDAO(p)).ToList();
                // All stops at the first term whose cleanup returns false, so the terms after it
                // are not attempted.
                return anchorTermDaos.All(anchorTermDao => CleanAnchorTermAndDependencies(anchorTermDao, store));
            }

            return true;
        }
        
        //clean anchor terms related to entity
        public bool CleanAnchorTermByGuid(string entityGuid)
        {
            // When no term has this guid, the lookup returns null, which
            // CleanAnchorTermAndDependencies treats as success.
            var store = BookReaderStore.Instance.GetDataStore();
            if (!string.IsNullOrEmpty(entityGuid))
            {

                var anchorterm = LoadAnchorTermDAOByGuid(store, entityGuid);
                if (!CleanAnchorTermAndDependencies(anchorterm, store))
                    return false;
            }
            return true;
        }

        //clean anchor term and its dependent tables
        private bool CleanAnchorTermAndDependencies(AnchorTermDAO anchorterm, IDataStore store)
        {
            // A null term is a no-op and returns true.
            if (anchorterm != null)
            {
                // Every media link found for the term is used to clear properties.
                var mediaLinkDaos = LoadMediaLinksByAnchorTermId(anchorterm.Id);


                var transactionResult =
                    store.ExecuteStatementInTransaction(() =>
                    {
                        var execResult = true;
                        try
                        {
                            // Property rows go first, then pages and media links, then the term,
                            // so no remaining row refers to an id that is already gone.
                            foreach (var mediaLinkDao in mediaLinkDaos)
                                DeleteMediaLinkPropertiesByMediaLinkId(mediaLinkDao.Id);
                            DeleteAnchorPosPageByAnchorTermId(anchorterm.Id);
                            DeleteMediaLinkByAnchorTermId(anchorterm.Id);
                            DeleteAnchorTermById(anchorterm.Id);
                        }
                        catch (Exception)
                        {
                            // Any exception from the deletes becomes a false result for the
                            // transaction body instead of propagating.
                            execResult = false;
                        }

                        return execResult;
                    });

                if (transactionResult == false)
                {
                    Misc.LoggerFactory.Logger.LogError("Error while trying to clean anchor_term and additional tables");
                    return false;
                }
            }
            return true;
        }

        private float DeleteAnchorTermById(int id)
        {
            // Deletes by primary key. The returned count is ignored by the caller.
            return BookReaderStore.Instance.AnchorTermTable.Delete(null, "WHERE id=@0", id);
        }

        private long DeleteMediaLinkByAnchorTermId(int id)
        {
            return BookReaderStore.Instance.MediaLinkTable.Delete(null,"WHERE term_id=@0", id);
        }

        private long DeleteAnchorPosPageByAnchorTermId(int id)
        {
            return BookReaderStore.Instance.AnchorPosPageTable.Delete(null, "WHERE term_id=@0", id);
        }

        private long DeleteMediaLinkPropertiesByMediaLinkId(int id)
        {
            return BookReaderStore.Instance.MediaLinkPropertiesTable.Delete(null, "WHERE media_link_id=@0", id);
        }

        private List<MediaLinkDAO> LoadMediaLinksByAnchorTermId(int id)
        {
            // Loads every media link whose term_id matches, with all columns.
            var rows = BookReaderStore.Instance.MediaLinkTable.All("WHERE term_id=@0", string.Empty, 0, "*", id);
            return rows.Select(x => new MediaLinkDAO(x)).ToList();
        }

        /// <summary>
        /// Returns the id of the existing user row for this user and product, or of a newly created
        /// one.
        /// </summary>
        public int UpdateUsersFromPubSubSync(int userId, dynamic userInfoDto)
        {
            string productId = userInfoDto.productId;
            // A result of 0 means no row exists yet, which selects the create branch below.
            var kUserId = BookReaderStore.Instance.SelectKUserIdByUserIdAndProductId(userId, productId);
            // The signature falls back to the email when the payload has no label.
            string signature = userInfoDto.label == null ? userInfoDto.email : userInfoDto.label;
            string email = userInfoDto.email;
            // Dynamic fields are converted to string and int at run time, so a payload missing or
            // mistyping them fails here.
            int productVersion = userInfoDto.productVersion;
            // The content id is taken from the payload's productId field.
            string contentId = userInfoDto.productId;
            // The owner flag is 1 only when userId equals Misc.DeviceUtils.UserId.
            int ownerUser = userId == Misc.DeviceUtils.UserId ? 1 : 0;
            if (kUserId != 0)
            {
                BookReaderStore.Instance.UpdateKUserDAO(kUserId, signature, email, ownerUser, contentId, productVersion);
            }
            else
            {
                kUserId = BookReaderStore.Instance.CreateKUserDAO(userId, signature, email, ownerUser, contentId, productVersion);
            }

            return kUserId;
        }
    }
}

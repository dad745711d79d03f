/*
 * Stores pulled bookmark entities. Insert writes a new bookmark row together with its content
 * markup, both stamped with the current Unix time. Update rewrites the name and markup of an
 * existing bookmark. Both methods build the entity from the sync metadata through
 * SyncUtils.CreateUgcEntity and cast it to BookmarkUgcEntity.
 */
using Evvezo.DataAccess;
using Evvezo.DataAccess.BookReader;
using Misc;
using System;
using System.Linq;
using Evvezo.ContentDelivery.Sync.Dto;


namespace Evvezo.ContentDelivery.Sync.Pull.Handlers
{
    class BookmarkSyncPullHandler : AbstractSyncPullHandler
    {
        protected override bool Insert(SyncEntityDtoMetadata syncEntityDtoMetadata)
        {
            bool retVal = false;
            BookmarkUgcEntity bookmark = (BookmarkUgcEntity)SyncUtils.CreateUgcEntity(syncEntityDtoMetadata);
            long unixTime = DateTimeUtils.ConvertToUnixTimeSTamp(DateTime.Now);

            // The markup and the bookmark row get the same timestamp, so their created and
            // modified times match.
            bookmark.ContentMarkup.Created_ts = unixTime;
            bookmark.ContentMarkup.Modified_ts = unixTime;
            BookmarkDAO bookmarkDAO = new BookmarkDAO
            {
                Created_ts = unixTime,
                Modified_ts = unixTime,
                Name = bookmark.BookmarkName
            };

            LoggerFactory.Logger.LogDebug("Sync build bookmark entity " + bookmarkDAO);           
            int bookmarkId = CustomDataStore.Instance.InsertBookmarkIntoDataBase(bookmarkDAO, bookmark.ContentMarkup);
            // Only a positive row id from the insert counts as success.
            retVal = bookmarkId > 0;
            return retVal;
        }

        protected override bool Update(ContentMarkupDAO contentMarkup, SyncEntityDtoMetadata syncEntityDtoMetadata)
        {
            bool retVal = false;
            long unixTime = DateTimeUtils.ConvertToUnixTimeSTamp(DateTime.Now);
            BookmarkUgcEntity bookmark = (BookmarkUgcEntity) SyncUtils.CreateUgcEntity(syncEntityDtoMetadata);

            // When both the stored and the incoming markup are Deleted, the states already agree,
            // so this reports success without touching the database.
            if (contentMarkup.Status == (int) ContentMarkupStatus.Deleted &&
                bookmark.ContentMarkup.Status == (int) ContentMarkupStatus.Deleted)
            {
                LoggerFactory.Logger.LogInfo("SYNC pull: bookmark was already deleted; nothing to do with it ...");
                retVal = true;
            }
            else
            {
                // Merges the incoming markup JSON into the loaded markup. The modified time is set
                // afterwards, so the local current time replaces whatever the merge left there.
                ContentMarkupDAO contentMarkupDAO = SyncUtils.UpdateUgcContentMarkupFromJson(syncEntityDtoMetadata.SyncEntityDto.contentMarkup, contentMarkup);
                contentMarkupDAO.Modified_ts = unixTime;
                // The method returns false, with nothing written, if the markup has no positive id
                // or no bookmark row is found for it.
                if (contentMarkup.Id > 0)
                {
                    BookmarkDAO bookmarkDAO =
                        BookReaderStore.Instance.LoadBookmarkDAOsByContentMarkupId(contentMarkup.Id).FirstOrDefault();
                    if (bookmarkDAO != null)
                    {
                        bookmarkDAO.Name = bookmark.BookmarkName;
                        bookmarkDAO.Modified_ts = unixTime;
                        retVal = CustomDataStore.Instance.UpdateBookmarkIntoDataBase(bookmarkDAO, contentMarkupDAO);
                    }
                }
            }
            return retVal;
        }
    }
}

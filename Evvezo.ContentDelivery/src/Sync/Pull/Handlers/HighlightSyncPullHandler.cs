/*
 * Stores pulled highlight entities. Insert copies the start and end positions, text and highlight
 * type into a new highlight row and saves it with the entity's content markup. Update applies the
 * same fields to the highlight row linked to an existing markup. Both paths store a null or empty
 * text as an empty string.
 */
using System;
using Evvezo.DataAccess;
using Evvezo.DataAccess.BookReader;
using Misc;
using Evvezo.ContentDelivery.Sync.Dto;

namespace Evvezo.ContentDelivery.Sync.Pull.Handlers
{
    class HighlightSyncPullHandler : AbstractSyncPullHandler {

        protected override bool Insert(SyncEntityDtoMetadata syncEntityDtoMetadata)
        {

            HighlightUgcEntity highlight = (HighlightUgcEntity)SyncUtils.CreateUgcEntity(syncEntityDtoMetadata);
            ContentMarkupDAO markup = highlight.ContentMarkup;
            HighlightDAO highlightDAO = new HighlightDAO();
            highlightDAO.Start_position = highlight.StartPosition;
            highlightDAO.End_position = highlight.EndPosition;
            highlightDAO.Text = string.IsNullOrEmpty(highlight.Text) ? string.Empty : highlight.Text;
            highlightDAO.Type = (int)highlight.HighlightType;

            LoggerFactory.Logger.LogDebug("SYNC:build highlight entity" + highlight);
            int highlightId = CustomDataStore.Instance.InsertHighlightIntoDataBase(highlightDAO, markup);

            // A positive id returned by the insert means success.
            return highlightId > 0;
        }

        protected override bool Update(ContentMarkupDAO contentMarkup, SyncEntityDtoMetadata syncEntityDtoMetadata)
        {

            // The data store is fetched here only for the lookup by markup id further down.
            IDataStore store = BookReaderStore.Instance.GetDataStore();
            bool retVal = false;

            long unixTime = DateTimeUtils.ConvertToUnixTimeSTamp(DateTime.Now);
            HighlightUgcEntity highlightForSync = (HighlightUgcEntity)SyncUtils.CreateUgcEntity(syncEntityDtoMetadata);

            // Both sides marked Deleted means the deletion is already in place, so this returns
            // true without writing anything.
            if (contentMarkup.Status == (int)ContentMarkupStatus.Deleted
                && highlightForSync.ContentMarkup.Status == (int)ContentMarkupStatus.Deleted)
            {
                LoggerFactory.Logger.LogInfo("SYNC pull: highlight was already deleted; nothing to do with it ...");
                retVal = true;
            }
            else
            {
                // update content markup dao
                ContentMarkupDAO contentMarkupDAO = SyncUtils.UpdateUgcContentMarkupFromJson(syncEntityDtoMetadata.SyncEntityDto.contentMarkup, contentMarkup);
                // Set after the JSON merge, so the local timestamp overrides any modified time the
                // merge produced.
                contentMarkupDAO.Modified_ts = unixTime;
                // retVal stays false when the markup has no positive id or no highlight row
                // matches it.
                if (contentMarkup.Id > 0)
                {
                    HighlightDAO highlightDAO =
                        CustomDataStore.Instance.LoadHighlightDAOByMarkupID(store, contentMarkup.Id);
                    if (highlightDAO != null)
                    {
                        highlightDAO.Type = (int)highlightForSync.HighlightType;
                        highlightDAO.Text = string.IsNullOrEmpty(highlightForSync.Text) ? string.Empty : highlightForSync.Text;
                        highlightDAO.Start_position = highlightForSync.StartPosition;
                        highlightDAO.End_position = highlightForSync.EndPosition;
                        highlightDAO.Modified_ts = unixTime;
                        // The highlight row and the merged markup are written in a single call,
                        // and its result becomes the return value.
                        retVal = CustomDataStore.Instance.UpdateHighlightIntoDataBase(highlightDAO, contentMarkupDAO);
                    }
                }
            }
            return retVal;      
        }
    }
}

/*
 * Applies a pulled sticky-note sync entity to local storage, either inserting a new note or
 * updating the one tied to an existing markup. Both paths rebuild a StickyUgcEntity from the sync
 * metadata through SyncUtils.CreateUgcEntity and write through CustomDataStore.Instance, reporting
 * success as a bool.
 */
using System;
using Evvezo.ContentDelivery.Sync.Dto;
using Evvezo.DataAccess;
using Evvezo.DataAccess.BookReader;
using Misc;

namespace Evvezo.ContentDelivery.Sync.Pull.Handlers
{
	internal class StickySyncPullHandler : AbstractSyncPullHandler
	{
		protected override bool Insert(SyncEntityDtoMetadata syncEntityDtoMetadata)
		{
			StickyUgcEntity stickyDtoMetadata = (StickyUgcEntity)SyncUtils.CreateUgcEntity(syncEntityDtoMetadata);

			ContentMarkupDAO contentMarkupDAO = stickyDtoMetadata.ContentMarkup;
			StickyNoteDAO stickyNoteDAO = new StickyNoteDAO();
			stickyNoteDAO.Text = stickyDtoMetadata.Text;
			stickyNoteDAO.Left_position = stickyDtoMetadata.LeftPosition;
			stickyNoteDAO.Top_position = stickyDtoMetadata.TopPosition;
			// Inserted notes are always stored as contextual, whatever type the incoming entity
			// carries.
			stickyNoteDAO.Note_type = StickyType.Contextual.ToString();

			LoggerFactory.Logger.LogDebug("SYNC:build sticky entity" + stickyNoteDAO);

			int result = CustomDataStore.Instance.InsertStickyIntoDataBase(stickyNoteDAO, contentMarkupDAO, stickyDtoMetadata.HighlighGuid);
			
			// Only a positive store result counts as success; zero or a negative value returns
			// false.
			return result > 0; 
		}

		protected override bool Update(ContentMarkupDAO contentMarkup, SyncEntityDtoMetadata syncEntityDtoMetadata)
		{
			bool result = false;
			long unixTimeStamp = DateTimeUtils.ConvertToUnixTimeSTamp(DateTime.Now);
			StickyUgcEntity stickyDtoMetadata = (StickyUgcEntity)SyncUtils.CreateUgcEntity(syncEntityDtoMetadata);
			// When the local and server copies are both already deleted, nothing is written and
			// the pull is treated as handled.
			if (contentMarkup.Status == (int)ContentMarkupStatus.Deleted && stickyDtoMetadata.ContentMarkup.Status == (int)ContentMarkupStatus.Deleted)
			{
				LoggerFactory.Logger.LogInfo("SYNC pull: bookmark was already deleted; nothing to do with it ...");
				return true;
			}
			ContentMarkupDAO serverMarkup = SyncUtils.UpdateUgcContentMarkupFromJson(syncEntityDtoMetadata.SyncEntityDto.contentMarkup, contentMarkup);
			// The modification time is the local clock, not the server's, and the note below gets
			// the same value, so the markup and note timestamps match.
			serverMarkup.Modified_ts = unixTimeStamp;

			// A markup without a positive Id has no stored note to load, so the method returns
			// false.
			if (contentMarkup.Id > 0)
			{
				StickyNoteDAO stickyNoteDAO = CustomDataStore.Instance.LoadStickyDAOByMarkupID(BookReaderStore.Instance.GetDataStore(), contentMarkup.Id);
				// If no note is stored for this markup, nothing is written and the method returns
				// false.
				if (stickyNoteDAO != null)
				{
					stickyNoteDAO.Top_position = stickyDtoMetadata.TopPosition;
					stickyNoteDAO.Left_position = stickyDtoMetadata.LeftPosition;
					stickyNoteDAO.Text = stickyDtoMetadata.Text;
					stickyNoteDAO.Modified_ts = unixTimeStamp;
					result = CustomDataStore.Instance.UpdateStickyIntoDataBase(stickyNoteDAO, serverMarkup);
				}
			}

			return result;
		}
	}
}

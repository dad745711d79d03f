/*
 * Removes a book's local data in a fixed order. It runs the delegate set in the constructor, then,
 * if asked, deletes cached package files. It then cleans the ContentManager and BookReader
 * database records, and finally deletes the book folder. Each later step reports a bool, and the
 * first false logs and returns at once, so none of the steps after it run.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Evvezo.DataAccess;
using Misc;

namespace Evvezo.ContentDelivery.ToDo.Handlers
{
	public class BookCleanupProcessor
	{
		private readonly Func<string, Task> _cleanupBook;

		/// <summary>
		/// Returns false on the first failed step. An exception is logged and the method returns
		/// false.
		/// </summary>
		public async Task<bool> CleanupBook(string productId, bool deleteFromCache)
		{
			bool result = true;
			try
			{
				await _cleanupBook(productId);

				if (deleteFromCache)
				{
					await DeleteBookPackageFromLocalCache(productId);
				}
				
				// With no ContentManager record, result stays true and the method goes on to the
				// BookReader step. A missing record here is not treated as a failure.
				var contentDao = ContentManagerStore.Instance.GetContentDAO(productId);
				if(contentDao != null)
					result = CustomDataStore.Instance.CleanupBookInContentManager(productId, contentDao);
				if (!result)
				{
					LoggerFactory.Logger.LogError("BookCleanupProcessor->CleanupBook(). Failed to clean-up ContentManager database for book with product_id=" + productId);
					return false;
				}

				// Unlike the ContentManager step, a missing BookReader record counts as a failure,
				// which CleanupBookInBookReader logs.
				result = CleanupBookInBookReader(productId);
				if (!result)
				{
					LoggerFactory.Logger.LogError("BookCleanupProcessor->CleanupBook(). Failed to clean-up BookReader database for book with product_id=" + productId);
					return false;
				}

				result = StopAllContentDownloadsForBook(productId);
				if (!result)
				{
					LoggerFactory.Logger.LogWarning("BookCleanupProcessor->CleanupBook(). Failed to stop the enhanced content download for book with product_id=" + productId);
					return false;
				}

				// The folder is deleted only after both database cleanups have returned true.
				result = await WindowsStorageWrapperFactory.GetWrapper().DeleteBookFolder(productId);
				if( !result )
				{
					LoggerFactory.Logger.LogWarning("BookCleanupProcessor->CleanupBook(). Failed to delete the book folder for book with product_id=" + productId );
					return false;
				}
			}
			catch (Exception e)
			{
				LoggerFactory.Logger.LogError(e);
				result = false;
			}

			return result;
		}

		private Task DeleteBookPackageFromLocalCache(string productId)
		{
			var storageWrapper = WindowsStorageWrapperFactory.GetWrapper();
            // A wildcard pattern: product id "123" gives "123*", which matches every cached name
            // that begins with that id.
            string fileName = string.Format("{0}*", productId);
			return storageWrapper.DeleteFilesFromLocalCds(fileName);
		}

		public BookCleanupProcessor()
		{
			_cleanupBook = ToDoManager.CleanupBookIfOpenOrCached;
		}

		private bool CleanupBookInBookReader(string productId)
		{
			// Only the first matching row is used; any further rows for the same id are ignored.
			var contentDao = CustomDataStore.Instance.GetContentById(BookReaderStore.Instance.ContentTable, productId).FirstOrDefault();

			if (contentDao == null)
			{
				LoggerFactory.Logger.LogError("BookCleanupProcessor->CleanupBookInBookReader(). No book found with product_id=" + productId);
				return false;
			}

			return CustomDataStore.Instance.CleanupBookInBookReader(productId, contentDao);
		}

		private bool StopAllContentDownloadsForBook(string productId)
		{
			return true;
		}
	}
}

/*
 * Wipes the app's local state by clearing the shared settings and then recursively deleting the
 * databases, books and journals folders, reporting the result as a boolean instead of throwing.
 */
using System;
using System.Threading.Tasks;

using Misc;

namespace Evvezo.TextBooks
{
    public class ResetManager
    {
        public async Task<bool> Run()
        {
            try
            {
                CommonSettings.Instance.Clear();
                var databaseFolder = await WorkingFolders.Instance.DatabasesFolder();
                databaseFolder.Delete(true);
                var booksFolder = await WorkingFolders.Instance.BooksFolder();
                booksFolder.Delete(true);
                var journalsFolder = await WorkingFolders.Instance.JournalsFolder();
                journalsFolder.Delete(true);
                return true;
            }
            catch (Exception ex)
            {
                // Any failure, even partway through, is logged and yields false, and folders
                // already deleted before it stay deleted.
                LoggerFactory.Logger.LogError(String.Format("Failed to reset the device: {0}", ex));
                return false;
            }
        }
    }
}

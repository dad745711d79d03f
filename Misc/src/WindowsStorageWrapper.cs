/*
 * Looks up a product's PDF, named after the product id, in that product's book folder from the
 * WorkingFolders singleton, giving back a combined name or an existence flag, and strips
 * directories from paths.
 */
using System;
using System.IO;
using System.Threading.Tasks;

namespace Misc
{
    public class WindowsStorageWrapper
    {
        public async Task<string> GetBookFileNameAsync(string productId)
        {
            var bookFolder = await WorkingFolders.Instance.BookFolder(productId);
            var fileName = productId + ".pdf";

            if (await WorkingFolders.Instance.DoesFileExists(bookFolder, fileName))
            {
                // Joins the folder's Name with the file name: productId "42" gives Name combined
                // with "42.pdf".
                return Path.Combine(bookFolder.Name, fileName);
            }
            // An empty string, not null, means the file is absent.
            return string.Empty;
        }

        public async Task<bool> DoesBookFileExistsAsync(string productId)
        {
            var bookFolder = await WorkingFolders.Instance.BookFolder(productId);
            var fileName = productId + ".pdf";
            return await WorkingFolders.Instance.DoesFileExists(bookFolder, fileName);
        }

        public async Task<string> GetFileNameFromPath(string path)
        {
            // Path.GetFileName keeps the text after the last separator: "a/b.pdf" gives "b.pdf".
            return Path.GetFileName(path);
        }
    }
}

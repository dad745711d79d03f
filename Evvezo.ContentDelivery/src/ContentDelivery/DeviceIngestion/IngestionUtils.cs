/*
 * Gets a product id for a file from a storage wrapper, and fills a JSON template's placeholders
 * with the id, title, file name and a quoted page-number list.
 */
using Misc;
using System.Text;
using System.Threading.Tasks;

namespace ContentDelivery.DeviceIngestion
{
    public class IngestionUtils
    {
        public static async Task<string> GenerateProductId(string filePath)
		{
            // Null or empty paths yield an empty id without calling the wrapper.
            if(string.IsNullOrEmpty(filePath))
                return string.Empty;
            return await WindowsStorageWrapperFactory.GetWrapper().GenerateProductId(filePath);
        }

		public static string GenerateJson(string template, string productId, string fileName, string title, int pageCount)
		{
			var pageListSb = new StringBuilder();
			for (int i = 1; i <= pageCount; i++){
				// For pageCount 3 this gives "1", "2", "3" with no trailing comma; zero or
				// negative counts leave the list empty.
				pageListSb.Append("\"").Append(i).Append("\"").Append(i < pageCount ? ", " : "");
			}

			//not in recursive call so as not to risk string replace on odd filenames 
			return template.Replace("%%PRODUCT_ID%%", productId).Replace("%%DOCUMENT_TITLE%%", title).Replace("%%PAGE_LIST%%", pageListSb.ToString()).Replace("%%ORIGINAL_FILENAME%%", fileName);
		}

    }
}

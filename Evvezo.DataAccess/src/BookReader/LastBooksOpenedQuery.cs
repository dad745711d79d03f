/*
 * Loads the four most recently opened books from the content store, each as product id, name and
 * thumbnail folder; LoadLastBooksOrdered initializes the store on first use, runs one fixed query
 * and projects its rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Evvezo.DataAccess.BookReader
{
    public class LastBooksOpenedQuery
    {
        public string BookName { get; internal set; }
        public string ThumbsFolder { get; internal set; }
        public string ProductId { get; internal set; }

        /// <summary>
        /// Equal last_opened_ts values fall back to descending id, keeping the order stable.
        /// </summary>
        const string query = 
            "SELECT c.id as id, c.product_id as productid, c.name as name, c.thumbnail_dir_path as thumbs " +
            "FROM content c order by c.last_opened_ts desc, c.id desc limit 4;";

        public LastBooksOpenedQuery(string productId, string name, string thumbs)
        {
            BookName = name;
            ThumbsFolder = thumbs;
            ProductId = productId;
        }

        public static async Task<List<LastBooksOpenedQuery>> LoadLastBooksOrdered()
        {
            try
            {
                // ContentTable is null until InitializeStore runs, so the query needs this first.
                if (ContentManagerStore.Instance.ContentTable == null)
                    await ContentManagerStore.Instance.InitializeStore();

                var items = new List<LastBooksOpenedQuery>();
                var qResult = ContentManagerStore.Instance.ContentTable.Query(query);
                // An array result is reused; anything else is copied once before Any and Select.
                var results = qResult as dynamic[] ?? qResult.ToArray();
                if (qResult != null && results.Any())
                {
                    // Only the cast columns productid, name and thumbs reach the constructor; the
                    // anonymous wrappers just carry the row along.
                    items.AddRange(results.Select(result => new { result, productid = result.productid })
                        .Select(a => new { a, name = a.result.name })
                        .Select(a => new { a, thumbs = a.a.result.thumbs })
                        .Select(@t => new LastBooksOpenedQuery((string)@t.a.a.productid, (string)@t.a.name, (string)@t.thumbs)));
                }
                return items;
            }
            catch (Exception e)
            {
                Misc.LoggerFactory.Logger.LogError(e);
                // Failure yields null, while no matching rows yield an empty list.
                return null;
            }
        }
    }
}

/*
 * Fetches the most recently modified highlight, with its text, type and page number and the owning
 * book's name, product id and thumbnail folder, as one LastHighlightQuery whose setters are
 * internal. The static loader initializes the shared BookReaderStore if its highlight table is
 * missing, then runs one joined query. It returns null both when no highlight exists and when
 * anything throws.
 */
#region Imports

using Misc;
using System;
using System.Linq;
using System.Threading.Tasks;

#endregion

namespace Evvezo.DataAccess.BookReader
{
    public class LastHighlightQuery
    {
        public long Type { get; internal set; }

        public string Text { get; internal set; }

        public long PageNo { get; internal set; }

        public string BookName { get; internal set; }

        public string ThumbsFolder { get; internal set; }

        public string ProductId { get; internal set; }

        public LastHighlightQuery(string productId, string text, long type, string name, string thumbs, long page)
        {
            PageNo = page;
            BookName = name;
            ThumbsFolder = thumbs;
            Text = text;
            Type = type;
            ProductId = productId;
        }

        public static async Task<LastHighlightQuery> LoadLastHighlightMade()
        {
            try
            {
                // A null table means the store has not been initialized yet, so initialization
                // must happen before querying.
                if (BookReaderStore.Instance.HighlightTable == null)
                {
                    await BookReaderStore.Instance.InitializeStore();
                }
                // The column aliases must match the dynamic member names read below. The joins go
                // from highlight to markup to content, and limit 1 keeps only the newest row.
                var results = BookReaderStore.Instance.HighlightTable.Query(@"SELECT c.product_id as productid, h.text as text, h.type as type, c.name as name, c.thumbnail_dir_path as thumbs, cm.absolute_page_number as page 
                        FROM highlight h inner join content_markup cm on cm.id = h.content_markup_id   
                        inner join content c on c.id = cm.content_id 
                        order by h.modified_ts desc limit 1;", new object[0]);

                // This reuses the array when the result already is one, so the sequence is
                // enumerated only once.
                var items = results as object[] ?? results.ToArray();

                if (results == null || !items.Any())
                    return null;

                // Conversions from dynamic to string or long happen at runtime. A column of an
                // unexpected type throws, and the catch below handles it.
                dynamic first = items.First();
                string productId = first.productid;
                long page = first.page;
                string name = first.name;
                string thumbs = first.thumbs;
                string text = first.text;
                long type = first.type;
                return new LastHighlightQuery(productId, text, type, name, 
                    thumbs, page);
            }
            catch (Exception ex)
            {
                // The failure is logged and reported as null, the same as an empty result.
                LoggerFactory.Logger.LogError(ex);
                return null;
            }   
        }
    }
}

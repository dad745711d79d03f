/*
 * Loads the most recently modified sticky note with its book's product id, name, thumbnail folder
 * and absolute page number, then finds the type of the highlight it is linked to. Two queries run
 * in order: the first picks the newest sticky row, and its entity guid feeds the second, which
 * looks up the parent markup's highlight. Any exception from either query or from reading the
 * dynamic columns is logged and turned into null, so callers get the same result for a failure as
 * for having no notes.
 */
namespace Evvezo.DataAccess.BookReader
{
    using System.Linq;
    using System.Threading.Tasks;
    using Misc;

    /// <summary>
    /// Last sticky note object
    /// </summary>
    public class LastStickyQuery
    {
        public string Text { get; internal set; }
        public long PageNo { get; internal set; }
        public long Type { get; internal set; }
        public string BookName { get; internal set; }
        public string ThumbsFolder { get; internal set; }
        public string ProductId { get; internal set; }

        public LastStickyQuery(string productId, string text, string name, string thumbs, long page, long type)
        {
            PageNo = page;
            BookName = name;
            ThumbsFolder = thumbs;
            Text = text;
            ProductId = productId;
            Type = type;
        }

        /// <summary>
        /// Load the last sticky note made from the readium-sdk database.
        /// </summary>
        /// <returns>null if nothing is returned from the query or a LastStickyQuery from the readium-sdk database.</returns>
        public static async Task<LastStickyQuery> LoadLastHighlightMade()
        {
            // The sticky note table is created lazily; initializing the store first keeps the
            // query below from running against a null table.
            if (BookReaderStore.Instance.StickyNoteTable == null)
            {
                await BookReaderStore.Instance.InitializeStore();
            }

            try
            {
                var lastStickyResult =
                    BookReaderStore.Instance.StickyNoteTable.Query(@"SELECT cm.entity_guid as guid, c.product_id as productid, sn.text as text, c.name as name, c.thumbnail_dir_path as thumbs, cm.absolute_page_number as page 
                        FROM sticky_note sn inner join content_markup cm on cm.id = sn.content_markup_id   
                        inner join content c on c.id = cm.content_id order by sn.modified_ts desc limit 1;");
                // Reuses the result when it is already an array so the rows are enumerated only
                // once for the checks and reads below.
                var lastSticky = lastStickyResult as dynamic[] ?? lastStickyResult.ToArray();
                // No rows means no sticky note exists in the database yet.
                if (lastStickyResult == null || !lastSticky.Any())
                {
                    return null;
                }
                var lastStickyRow = lastSticky.First();
                string productId = lastStickyRow.productid;
                string text = lastStickyRow.text;
                long page = lastStickyRow.page;
                string thumbs = lastStickyRow.thumbs;
                string name = lastStickyRow.name;
                string guid = lastStickyRow.guid;

                // Follows the markup link whose child is this sticky note to its parent markup and
                // that markup's highlight; if several links exist, the newest link wins.
                var typeResult =
                    BookReaderStore.Instance.StickyNoteTable.Query(@"SELECT h.type as type FROM  content_markup_link cml   
                            inner join content_markup cm on cml.child_entity_guid=@1 and cml.parent_entity_guid = cm.entity_guid 
                            inner join highlight h on cm.id = h.content_markup_id  order by cml.modified_ts desc limit 1;", guid);

                var lastType = typeResult as dynamic[] ?? typeResult.ToArray();
                // A sticky with no linked highlight still gets returned, with -1 as its type.
                if (typeResult == null || !lastType.Any())
                {
                    //this means it is the very first highlight for the book
                    //bug # 21520 - Defect: Sticky does not display with Highlight/Underline and has wrong time
                    return new LastStickyQuery(productId, text, name, thumbs, page, -1);
                }

                // The column is dynamic, so its conversion to the long type parameter happens at
                // runtime and a mismatch lands in the catch below.
                var type = lastType.First().type;

                return new LastStickyQuery(productId, text, name, thumbs, page, type);
            }
            catch (System.Exception e)
            {
                LoggerFactory.Logger.LogError(e);
                return null;
            }
        }
    }
}

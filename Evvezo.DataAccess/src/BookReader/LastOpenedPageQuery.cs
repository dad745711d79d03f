/*
 * Reads the latest saved reading position from the book reader's local store and returns it as a
 * LastOpenedPageQuery holding the product, page, book name, thumbnail folder and chapter label and
 * number. LoadLastOpenedBook initializes the shared BookReaderStore singleton on first use, runs
 * one SQL query and maps its first row into the constructor. Any exception is logged and yields
 * null.
 */
using Misc;
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Dynamic;
using System.Linq;

namespace Evvezo.DataAccess.BookReader
{
    /// <summary>
    /// The setters are internal, so code outside this assembly can only read an instance after
    /// construction.
    /// </summary>
    public class LastOpenedPageQuery
    {
        public string ProductId { get; internal set; }
        public long PageNo { get; internal set; }
        public string BookName { get; internal set; }
        public string ThumbsFolder { get; internal set; }
        public string ChapterName { get; internal set; }
        public string ChapterNumber { get; internal set; }

        public LastOpenedPageQuery(string productId, long pageNo, string bookName, string thumbsFolder, string chlabel, string chnumber)
        {
            this.PageNo = pageNo;
            this.BookName = bookName;
            this.ThumbsFolder = thumbsFolder;
            this.ChapterName = chlabel;
            this.ChapterNumber = chnumber;
            this.ProductId = productId;

        }

        public static async Task<LastOpenedPageQuery> LoadLastOpenedBook()
        {
            try
            {
                // The table stays null until the store is initialized, so the first call runs
                // InitializeStore before querying.
                if (BookReaderStore.Instance.AppContentAvTable == null)
                {
                    await BookReaderStore.Instance.InitializeStore();
                }
                // Picks the newest CurrentLeftPageNo attribute by highest av.id, and keeps it only
                // when a content_page with that absolute page number exists in a section of the
                // same content. Limit 1 returns at most one row.
                var lastOpenedPage = BookReaderStore.Instance.AppContentAvTable.Query($@"SELECT c.product_id as productid, av.attribute_value as page, c.name as name, c.thumbnail_dir_path as thumbs, cs.section_type_label chlabel,  cs.section_type_number chnumber 
                            FROM app_content_av av inner join content c on c.id = av.app_content_id 
                            inner join content_section cs on cs.content_id =c.id
                            inner join content_page cp on cs.id = cp.content_section_id and av.attribute_value=cp.absolute_page_number
                             where av.attribute_name='CurrentLeftPageNo' order by av.id desc limit 1;");

                // Reuses the result when it is already an array, so it is not enumerated twice.
                var lops = lastOpenedPage as dynamic[] ?? lastOpenedPage.ToArray();
                if (lastOpenedPage != null && lops.Any())
                {

                    var current = lops.First();

                    string productIdC = current.productid;
                    // Converts whatever type the query returns for page to long.
                    long pageI = Convert.ToInt64(current.page);
                    string nameC = current.name;
                    string thumbsC = current.thumbs;
                    string chlabelC = current.chlabel;
                    string chnumberC = current.chnumber;
                    var lol = new LastOpenedPageQuery(productIdC, pageI, nameC, thumbsC, chlabelC, chnumberC);
                    return lol;

                }
            }
            catch (Exception e)
            {
                LoggerFactory.Logger.LogError(e);
                return null;
            }


            // Reached when the query returns no rows, meaning no page position has been recorded
            // yet.
            return null;
        }
    }
}

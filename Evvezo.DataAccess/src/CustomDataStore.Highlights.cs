/*
 * Reads and updates journal weblinks and book-reader highlights through the JournalStore and
 * BookReaderStore singletons, turning dynamic rows into DAO objects. The LINQ projections that
 * build the DAOs are deferred, so mapping happens when the caller enumerates the result. Both
 * highlight reads keep only highlights whose content_markup row has type id 2 and status 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Evvezo.DataAccess.BookReader;
using Journal = Evvezo.DataAccess.Journal;

namespace Evvezo.DataAccess
{
    public partial class CustomDataStore
    {
        public IEnumerable<object> LoadWeblinksForJournalAssertId(int journalAssetId)
        {
            // Keeps only weblinks for this asset that the user has not closed (closed_by_user=0),
            // ordered oldest first by created_ts.
            IEnumerable<dynamic> journalAssetWeblink = JournalStore.Instance.JournalAssetWeblinkTable.All("where journal_asset_id=@0 and closed_by_user=0", " order by created_ts", 0, "*", journalAssetId);

            // Null numeric columns become 0 through ?? before the int cast, so a missing id yields
            // Id 0. String columns are copied unchanged, including nulls.
            var JournalAssetWeblinkDAOCollection = from x in journalAssetWeblink
                                                   select (new Journal.JournalAssetWeblinkDAO
                                                   {
                                                       Id = (int)(x.id ?? 0),
                                                       Journal_asset_id = (int)(x.journal_asset_id ?? 0),
                                                       Annotation_type = (x.annotation_type),
                                                       Closed_by_user = (int)(x.closed_by_user ?? 0),
                                                       Title = (x.title),
                                                       Description = (x.description),
                                                       Url = (x.url),
                                                       Image_path = (x.image_path),
                                                       Created_ts = (int)(x.created_ts ?? 0),
                                                       Modified_ts = (int)(x.modified_ts ?? 0)
                                                   });
            return JournalAssetWeblinkDAOCollection;
        }

        public int UpdateHighlight(HighlightDAO highlight)
        {
            // The highlight's fields are passed by position with Id last, and the store's return
            // value is handed back unchanged.
            return BookReaderStore.Instance.UpdateHighlightDAO(highlight.Content_markup_id, highlight.Type, highlight.Text, highlight.Start_position, highlight.End_position, highlight.Created_ts, highlight.Modified_ts, highlight.Id);
        }

        public HighlightTypeDAO GetHighlightTypWithId(int typeId)
        {
            dynamic highlightType = BookReaderStore.Instance.HighlightTypeTable.Single(typeId, "*");
            // When the lookup yields null, the method returns null instead of building a DAO.
            if (highlightType != null)
            {
                return new HighlightTypeDAO(highlightType);
            }
            return null;
        }

        public IEnumerable<object> GetActiveHighlights(int aPageNo, string productId, int userId)
        {
            // Parameters bind in order: @0 is the absolute page number, @1 the product id and @2
            // the user id.
            string sqlString = @"select * from highlight hl where hl.content_markup_id in 
                             (select cm.id from content_markup cm where cm.content_markup_type_id = 2 and cm.status = 1 and cm.absolute_page_number=@0 and cm.product_id=@1 and cm.user_id =@2)";
            IEnumerable<dynamic> highlights = BookReaderStore.Instance.HighlightTable.Query(sqlString, aPageNo, productId, userId);

            return from x in highlights
                   select new HighlightDAO(x);
        }

        public HighlightDAO GetHighlightWithHighlightId(int id)
        {
            // The hl.id test inside the subquery refers to the outer row, so a highlight matches
            // only if its id equals the argument and its markup has type 2 and status 1.
            string sqlString = @"select * from highlight hl where hl.content_markup_id in 
                             (select cm.id from content_markup cm where cm.content_markup_type_id = 2 and status = 1 and hl.id=@0)";
            IEnumerable<dynamic> highlights = BookReaderStore.Instance.HighlightTable.Query(sqlString, id);

            // FirstOrDefault returns null when no highlight passes the filter.
            return (from x in highlights
                    select new HighlightDAO(x)).FirstOrDefault();
        }
    }
}

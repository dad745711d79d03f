/*
 * Loads one user's active highlight markups for a product, leaving out any markup whose entity
 * guid appears as a parent in content_markup_link. Each matching row is mapped into a
 * HighlightDAOView.
 */
using System.Collections.Generic;
using System.Linq;
using Evvezo.DataAccess.BookReader;

namespace Evvezo.DataAccess
{
    public partial class CustomDataStore
    {
        public IEnumerable<HighlightDAOView> LoadCustomHighlightDAOs(string productId, int userId)
        {
            // The arguments passed on the next line fill @0 to @3 in order: markup type, status,
            // product id, user id.
            var query = "select h.content_markup_id, h.type, h.text, h.start_position,cm.absolute_page_number, cm.entity_guid  From highlight h,content_markup cm where h.content_markup_id=cm.id and  cm.content_markup_type_id = @0 AND cm.status = @1 and product_Id=@2  and cm.user_id=@3 and entity_guid not in (select parent_entity_guid from content_markup_link)";
            var result = BookReaderStore.Instance.HighlightTable.Query(query, (int)Misc.ContentMarkupType.Highlight, (int)ContentMarkupStatus.Active, productId, userId);
            // Null markup ids, types and page numbers become 0, so a row without a page number
            // gets PageIndex 0.
            return result.Select(o => new HighlightDAOView
            {
                HighlightGUID = o.entity_guid,
                HighlightContentMarkupId = (int)(o.content_markup_id ?? 0),
                HighlightType = (int)(o.type ?? 0),
                HighlightText = o.text,
                StartPosition = o.start_position,
                PageIndex = (int)(o.absolute_page_number ?? 0)

            });
        }
    }
}

/*
 * Reads and updates reader annotations by running raw SQL through the BookReaderStore and
 * JournalStore table singletons. Each load method binds its filter values in order to the @0, @1…
 * placeholders, gets back dynamic rows and projects them lazily into view objects. The projection
 * is done either field by field (highlights with their sticky notes) or by passing each row to a
 * view constructor. The two update methods build an anonymous object of new values, update the
 * journal asset row with the given id and report whether any row changed. The methods share no
 * state, so call order does not matter.
 */
using Evvezo.DataAccess.Journal;
using Evvezo.DataAccess.BookReader;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Evvezo.DataAccess
{
    public partial class CustomDataStore
    {
        #region FormViewToMapHighlightStickyNote
        /// <summary>
        /// This query is used to form HighlightDAOView to extract stickynote
        /// for respective highlights.
        /// </summary>
        public IEnumerable<HighlightDAOView> LoadCustomHighlightWithStickyNoteDAOs(string productId, int userId)
       {
           // ParentInfo pairs each highlight with the content_markup_link rows where its markup
           // entity is the parent. It keeps only parents matching the type, status, product and
           // user filters. ChildInfo pairs each link with the sticky note whose markup entity is
           // the child. Joining them on both guids yields one row per highlight-to-note link, and
           // highlights with no linked note drop out. The status, product and user filters sit
           // only on the parent side.
           string queryString = "Select ParentInfo.Parent [highlight_guid], ParentInfo.Content_markup_id" +
           " [highlight_content_markup_id], ParentInfo.text [highlight_text], ParentInfo.type [highlight_type], " +
           " ParentInfo.start_position [highlight_start_position],ParentInfo.absolute_page_number [absolute_page_number], " +
           "ParentInfo.Child [sticky_guid],ChildInfo.content_markup_id [sticky_note_content_markup_id],"
           + "ChildInfo.text [sticky_note_text],ChildInfo.note_type [sticky_note_note_type] from" +
            " (Select Source.parent_entity_guid [Parent], Source.child_entity_guid [Child], Source.Content_markup_id" +
            " Content_markup_id,Source.type type,Source.text text,Source.start_position start_position,cm1.absolute_page_number" +
            " from content_markup Cm1 Join (select cml_p.parent_entity_guid,cml_p.child_entity_guid," +
            " h.Content_markup_id,h.type,h.text,h.start_position from highlight h join content_markup cm on(h.content_markup_id =cm.id)" +
            " join content_markup_link cml_p on(cm.entity_guid=cml_p.parent_entity_guid) ) as Source On" +
            " (Cm1.entity_guid=Source.parent_entity_guid) where cm1.content_markup_type_id = @0 AND cm1.status =@1 and" +
            " cm1.product_Id=@2 and cm1.user_id=@3)as ParentInfo Join "+
            "(Select Source.parent_entity_guid [Parent], Source.child_entity_guid [Child], sn.content_markup_id,sn.text,sn.note_type"+
            " from content_markup Cm1 Join (select cml_p.parent_entity_guid, cml_p.child_entity_guid, h.*"+
            " from highlight h join content_markup cm on(h.content_markup_id =cm.id) join content_markup_link cml_p"+
            " on(cm.entity_guid=cml_p.parent_entity_guid) ) as Source On (Cm1.entity_guid=Source.child_entity_guid) join "+
            " sticky_note sn on (sn.content_markup_id = cm1.id)) as ChildInfo On (ParentInfo.Parent = ChildInfo.Parent and ParentInfo.Child = ChildInfo.Child)";

           // The arguments bind in order to @0..@3: the content_markup_type_id of highlights, the
           // active status, then product and user. Reordering them silently changes the filter.
           IEnumerable<dynamic> entries = BookReaderStore.Instance.HighlightTable.Query(queryString,
                                                            (int)Misc.ContentMarkupType.Highlight, (int)ContentMarkupStatus.Active, productId, userId);

           // This is a deferred LINQ projection: the mapping below runs only when the caller
           // enumerates the result.
           IEnumerable<HighlightDAOView> highlightDAOs = from o in entries
                                                          select new HighlightDAOView
                                                          {
                                                              // A null numeric column becomes 0 through ?? before
                                                              // the int cast. Convert.ToInt32 is used for the note
                                                              // type, so numeric values of other types are
                                                              // converted rather than cast. Text, guid and start
                                                              // position columns are copied as they are, so null
                                                              // stays null.
                                                              HighlightGUID = o.highlight_guid,
                                                              HighlightContentMarkupId = (int)(o.highlight_content_markup_id ?? 0),
                                                              StickyNoteGUID = o.sticky_guid,
                                                              StickyNoteContentMarkupId = (int)(o.sticky_note_content_markup_id ?? 0),
                                                              StickyNoteType = (int)Convert.ToInt32(o.sticky_note_note_type ?? 0),
                                                              HighlightType = (int)(o.highlight_type ?? 0),
                                                              HighlightText = o.highlight_text,
                                                              StickyNoteText = o.sticky_note_text,
                                                              StartPosition = o.highlight_start_position,
                                                              PageIndex = (int)(o.absolute_page_number ?? 0)
                                                          };

           // The result is lazy, so enumerating it twice repeats the projection over entries.
           return highlightDAOs;

       }

        #endregion

        #region FormViewToMapStickyNoteAndPageIndexForStickyNote

        /// <summary>
        /// This query is used to extract the page index and sticky note text for the corresponding products.
        /// </summary>
        public IEnumerable<StickyNoteDAOView> LoadCustomStickyNoteDAOs(string productId, int userId)
        {
            // The NOT IN subquery drops any sticky note whose markup entity appears as a child in
            // content_markup_link. This keeps only notes that are not attached to a highlight
            // through a link.
            string queryString = @"SELECT sn.text,sn.content_markup_id,cm.absolute_page_number,cm.entity_guid, sn.created_ts 
                 FROM sticky_note sn, content_markup cm 
                 WHERE cm.id = sn.content_markup_id 
                 and cm.content_markup_type_id=@0
                 AND status =@1
                 and product_id = @2
                 and user_id = @3
                 and entity_guid not in(select child_entity_guid from content_markup_link)";

            // The values bind in order: the two literal 1s fill content_markup_type_id and status,
            // then product and user.
            IEnumerable<dynamic> entries = BookReaderStore.Instance.StickyNoteTable.Query(queryString, 1,
                       1, productId, userId);

            // Each dynamic row goes unchanged to the StickyNoteDAOView constructor, so the columns
            // selected above are all the input it receives.
            IEnumerable<StickyNoteDAOView> stickyNoteDAOs = from x in entries select  new StickyNoteDAOView(x);
            return stickyNoteDAOs;
        }

        #endregion 
        #region FormViewToMapJournalImagesForImageCategory
        /// <summary>
        /// This method fetches the journal images of the product.
        /// </summary>
        public IEnumerable<ImagesDAOView> LoadCustomImagesDAOs(string productId)
        {
            // The image type is matched by name through the ugc_type lookup rather than by number.
            // Rows whose asset has a null unique_id are excluded. The query filters by product
            // only, not by user. Each journal_asset row gives its own result row, so a markup with
            // several assets appears several times.
            string query = @"select ja.id as annotationId,jam.absolute_page_number as page_index, jam.entity_guid as GUID,
                ja.journal_asset_markup_id as markupId,ja.image_file_path as file_path,ja.width,ja.height,ja.unique_id
                from journal_asset_markup jam, journal_asset ja,ugc_type u 
                where jam.id=ja.journal_asset_markup_id and jam.ugc_type=u.ugc_type_value 
                and u.ugc_type_name=@0 and jam.status=@1 and jam.product_id=@2 
                and ja.unique_id is not null";
            // "image" binds @0, 1 binds the status at @1 and productId binds @2.
            IEnumerable<dynamic> entries = JournalStore.Instance.JournalAssetMarkupTable.Query(query, "image", 1, productId);
            // Each row is passed whole to the ImagesDAOView constructor, which sees the aliased
            // column names from the query.
            IEnumerable<ImagesDAOView> imagesDAOs = from x in entries select new ImagesDAOView(x);
            return imagesDAOs;
        }
        #endregion

        #region UpdateJournalAssetDAO
        /// <summary>
        /// This query is used to update JournalAssetStorage data for Text.
        /// </summary>
        public bool UpdateJournalAssetDAO(int assetId, string text, string htmlText, string modified_ts)
        {
            // Only these three values are handed to Update for the row identified by assetId. The
            // anonymous type's property names are what Update receives.
            var journalAssetDao = new { text, htmlText, modified_ts };
            int noOfRows = JournalStore.Instance.JournalAssetTable.Update(journalAssetDao, assetId);

            // True when at least one row changed. No asset with this id gives 0 rows and therefore
            // false.
            if (noOfRows > 0)
                return true;
            else
                return false;
        }
        #endregion

        #region UpdatePenNoteDAO
        /// <summary>
        /// This query is used to update JournalAssetStorage data for Pennote.
        /// </summary>
        public bool UpdatePenNoteDAO(int assetId, int width, int height, string modified_ts)
        {
            // Same pattern as the text update, carrying the new pen note size. modified_ts is
            // stored as the string the caller passes.
            var journalAssetDao = new { width, height, modified_ts };
            int noOfRows = JournalStore.Instance.JournalAssetTable.Update(journalAssetDao, assetId);

            if (noOfRows > 0)
                return true;
            else
                return false;
        }
        #endregion
        #region FormViewToMapTextNotes
        /// <summary>
        /// This query loads the stand-alone text notes of the product, ordered by creation time.
        /// </summary>
        public IEnumerable<object> LoadTextNoteDAOs(string productId)
        {
            // Here ugc_type and status are compared to literal 1 inside the SQL, and only
            // productId is bound, to @0. Only assets with standAloneEntry=1 are kept, and rows
            // come oldest first by markup created_ts.
            string query = "select jmarkup.absolute_page_number,asset.id,asset.text,asset.htmlText,"
                      + "jmarkup.content_block_order,jmarkup.id,jmarkup.created_ts from"
                      + " journal_asset_markup jmarkup inner join journal_asset asset on jmarkup.id=asset.journal_asset_markup_id "
                      + "where jmarkup.ugc_type=1 and jmarkup.status=1 and jmarkup.product_id=@0 and asset.standAloneEntry=1 order by jmarkup.created_ts";

            // The journal asset markup table runs the query even though the select joins both
            // markup and asset tables.
            var entries = JournalStore.Instance.JournalAssetMarkupTable.Query(query, productId);
            var data = from x in entries
                       select new JournalAssetDAOView(x);
            // The sequence holds JournalAssetDAOView items but is returned through covariance as
            // IEnumerable<object>, so callers must cast to reach its members.
            return data.AsEnumerable<JournalAssetDAOView>();


        }
        #endregion
    }
}

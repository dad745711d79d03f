/*
 * Reads a reader's saved annotations for one product out of two local stores. Book metadata,
 * bookmarks, highlights and sticky notes come from BookReaderStore tables, and journal images and
 * journal page markers come from JournalStore. Each method runs one SQL query through a table's
 * Query with positional @n parameters, then maps the dynamic rows into view objects. Nullable
 * numeric columns are read with ?? 0, so a missing value becomes zero. Page-filtered queries put
 * the requested page numbers into an IN list through BuildINClause and string.Format, and
 * GetProductDetails builds its result partly from GetPagesWithContent.
 */
#region using
using System;
using System.Collections.Generic;
using System.Linq;
using Evvezo.DataAccess.BookReader;
using Evvezo.DataAccess.Journal;
#endregion using

namespace Evvezo.DataAccess
{
	/// <summary>
	/// Holds no fields, so each call reads current data through the BookReaderStore and
	/// JournalStore singletons.
	/// </summary>
	public class JournalDataStore:IJournalDataStore
	{
		/// <summary>
		/// Returns null when no content row matches productId. Otherwise it takes the title and
		/// thumbnail path from the first matching row and attaches the sorted page list for the
		/// user, which is queried only after the product is found.
		/// </summary>
		public ContentDAOView GetProductDetails (string productId,int userId,bool isLocalUser)
		{
			string query = "select name, thumbnail_dir_path from content where product_id=@0";
			// If several content rows share the product id, only the first one returned by the
			// store is used.
			var firstRecord=BookReaderStore.Instance.ContentTable.Query (query,productId).FirstOrDefault();
			if (firstRecord==null)
				return null;
			var contentView = new ContentDAOView () {
				BookTitle = firstRecord.name,
				ThumbnailDirectoryPath = firstRecord.thumbnail_dir_path
			};
			contentView.PagesWithContent = GetPagesWithContent(productId,userId,isLocalUser);
			return contentView;
		}
		/// <summary>
		/// Produces distinct, ascending page numbers that carry active markup for this user and
		/// product. For local users it also adds pages that have active journal markup with
		/// ugc_type 2, and that journal query filters by product only, not by user.
		/// </summary>
		public List<int> GetPagesWithContent(string productId,int userId,bool isLocalUser)
		{
			string query = @"SELECT absolute_page_number 
                FROM content_markup 
                WHERE status=@0
                    AND product_id = @1 
                    AND user_id = @2";
			
			// The status enum is cast to int because the query compares it with the stored integer
			// column; the parameters bind @0 status, @1 product and @2 user.
			var records = BookReaderStore.Instance.ContentMarkupTable.Query (query, 
			                                                               	(int)ContentMarkupStatus.Active, productId, userId);
			// A row with a null page number maps to 0, so it shows up as page 0 in the result.
			var pagesWithContent = records.Select (o => (int)(o.absolute_page_number??0));                                                               
			
			if (!isLocalUser) {

				// Non-local users return here, so journal markup is never read for them.
				return pagesWithContent.Distinct ().OrderBy (x=>x).ToList ();
			}
			string queryForJournal = @"SELECT absolute_page_number
                FROM journal_asset_markup 
                WHERE ugc_type=2 AND status=@0 AND product_id=@1";
			var recordsForJournal = JournalStore.Instance.JournalAssetMarkupTable.Query(queryForJournal,
			                                                                             (int)ContentMarkupStatus.Active,productId);
			var pagesWithJournalContent = recordsForJournal.Select(o=>(int)(o.absolute_page_number??0));
			                                           
			// Union already drops duplicates and Distinct keeps that true. For example, content
			// pages {5,3,5} and journal pages {3,9} become [3,5,9].
			var pagesWithJournal = pagesWithContent.Union (pagesWithJournalContent).Distinct ().OrderBy (x=>x).ToList ();
		
			return pagesWithJournal;
		}
			
		/// <summary>
		/// Pairs requested absolute page numbers with their labels by joining content to
		/// content_section and then to content_page for the product. Requested pages with no
		/// matching row are simply absent, and a page that appears in several sections yields one
		/// tuple per row.
		/// </summary>
		public List<Tuple<int,string>> GetPageLabel (string productId, params int[] pageNumber)
		{
			string query = @"SELECT cp.absolute_page_number, cp.page_label 
                FROM content c INNER JOIN content_section cs ON c.id = cs.content_id
		            INNER JOIN content_page cp ON cp.content_section_id = cs.id
                WHERE c.product_id = @0
                    AND cp.absolute_page_number IN ({0})";
		
			// The page list is formatted into the {0} slot of the SQL text because an IN list
			// cannot be bound as a single parameter, and productId binds to @0.
			var records = BookReaderStore.Instance.ContentPageTable.Query (string.Format (query, BuildINClause (pageNumber)), 
				productId,
				BuildINClause (pageNumber));
		
			// The columns are cast directly here, without the ?? 0 fallback used elsewhere, and
			// the list keeps the order the database returns.
			var pagesData = records.Select (o => Tuple.Create ((int)o.absolute_page_number, 
			                                                   (string)o.page_label)).ToList ();
		
			return pagesData;
		} 

		/// <summary>
		/// Joins the numbers with commas, so [3,7,12] becomes "3,7,12" and an empty sequence
		/// becomes an empty string. Because the input is int, the text contains only digits, minus
		/// signs and commas.
		/// </summary>
		private string BuildINClause (IEnumerable<int> ids)
		{
			return string.Join(",",ids.Select (x=>x));
		}

		/// <summary>
		/// Get the Book marks
		/// </summary>
		/// <param name="productId">Product identifier.</param>
		/// <param name="userId">User identifier.</param>
		public List<BookMarkDAOView> GetBookmark (string productId, int userId,params int[] page)
		{
			// Joins each bookmark to its content_markup row and keeps active bookmark-type markup
			// for this product, user and set of pages. The parameters bind @0 type, @1 status, @2
			// product and @3 user.
			string query = @"SELECT b.name, b.content_markup_id, cm.absolute_page_number, cm.entity_guid,b.created_ts 
                             FROM bookmark b, content_markup cm 
                             WHERE b.content_markup_id=cm.id 
                             AND cm.content_markup_type_id =@0
                             AND cm.status = @1
                             AND cm.product_id = @2
                             AND cm.user_id = @3
                             AND cm.absolute_page_number IN ({0})";
		
			var records = BookReaderStore.Instance.BookmarkTable.Query (string.Format(query,BuildINClause(page)), 
				(int)Misc.ContentMarkupType.Bookmark, (int)ContentMarkupStatus.Active, productId, userId);

		
			// Null markup ids and page numbers become 0, while the name, GUID and creation
			// timestamp are passed through unchanged.
			var bookMarks = records.Select (o => new BookMarkDAOView {
			                               	Name = o.name,
			                               	ContentMarkupId = (int)(o.content_markup_id ?? 0),
			                               	PageIndex = (int)(o.absolute_page_number ?? 0),
			                               	BookmarkGUID = o.entity_guid,
			                               	CreatedTimestamp = o.created_ts
			}).ToList ();
			return bookMarks;
		}
		
		/// <summary>
		/// Get the Book highlights
		/// </summary>
		/// <param name="productId">Product identifier.</param>
		/// <param name="userId">User identifier.</param>
		public List<HighlightDAOView> GetHighlights (string productId, int userId, params int[] page)
		{
			// Returns active highlights on the given pages whose GUID is not a parent in
			// content_markup_link. Highlights linked to a note are left to
			// GetHighlightsWithStickyNotes, so the two methods return disjoint sets of highlights.
			string query = @"select h.id, h.content_markup_id, h.type, h.text, h.start_position,cm.absolute_page_number, cm.entity_guid 
                             from highlight h,content_markup cm 
                             where h.content_markup_id = cm.id 
                             and  cm.content_markup_type_id = @0
                             AND cm.status = @1
                             and product_Id = @2 
                             and cm.user_id = @3 
                             and cm.absolute_page_number IN ({0})
                             and entity_guid not in (select parent_entity_guid from content_markup_link)";
		
			var records = BookReaderStore.Instance.HighlightTable.Query (string.Format(query,BuildINClause(page)), 
				(int)Misc.ContentMarkupType.Highlight, (int)ContentMarkupStatus.Active, productId, userId);
		
			var highlights = records.Select (o => new HighlightDAOView {
			                                 	HighlightId = (int)(o.id ?? 0),
			                                 	HighlightGUID = o.entity_guid,
			                                 	HighlightContentMarkupId = (int)(o.content_markup_id ?? 0),
			                                 	HighlightType = (int)(o.type ?? 0),
			                                 	HighlightText = o.text,
			                                 	StartPosition = o.start_position,
			                                 	PageIndex = (int)(o.absolute_page_number ?? 0)
			}).ToList ();
			return highlights;
		}

		/// <summary>
		/// Get the Highlight
		/// </summary>
		/// <param name="productId">Product identifier.</param>
		/// <param name="userId">User identifier.</param>
		public List<HighlightDAOView> GetHighlightsWithStickyNotes (string productId, int userId, params int[] page)
		{
			// ParentInfo selects highlights that are link parents and keeps those with active
			// highlight markup for the product, user and pages. ChildInfo selects active sticky
			// notes whose markup row is a link child. The LEFT JOIN on both parent and child GUID
			// gives one row per link, so a highlight with two linked notes yields two rows, and a
			// link whose child is not an active sticky note still yields the highlight with empty
			// note columns.
			string query = @"SELECT ParentInfo.parent               [highlight_guid], 
                                       ParentInfo.id                   [highlight_Id], 
                                       ParentInfo.content_markup_id    [highlight_content_markup_id], 
                                       ParentInfo.text                 [highlight_text], 
                                       ParentInfo.type                 [highlight_type], 
                                       ParentInfo.start_position       [highlight_start_position], 
                                       ParentInfo.absolute_page_number [absolute_page_number], 
                                       ParentInfo.child                [sticky_guid], 
                                       ChildInfo.content_markup_id     [sticky_note_content_markup_id], 
                                       ChildInfo.text                  [sticky_note_text], 
                                       ChildInfo.note_type             [sticky_note_note_type] 
                                FROM   (SELECT Source.parent_entity_guid [Parent], 
                                               Source.id, 
                                               Source.child_entity_guid  [Child], 
                                               Source.content_markup_id  Content_markup_id, 
                                               Source.type               type, 
                                               Source.text               text, 
                                               Source.start_position     start_position, 
                                               cm1.absolute_page_number 
                                        FROM   content_markup Cm1 
                                               JOIN (SELECT cml_p.parent_entity_guid, 
                                                            cml_p.child_entity_guid, 
                                                            h.id, 
                                                            h.content_markup_id, 
                                                            h.type, 
                                                            h.text, 
                                                            h.start_position 
                                                     FROM   highlight h 
                                                            JOIN content_markup cm 
                                                              ON( h.content_markup_id = cm.id ) 
                                                            JOIN content_markup_link cml_p 
                                                              ON( cm.entity_guid = cml_p.parent_entity_guid )) 
                                                     AS Source 
                                                 ON ( Cm1.entity_guid = Source.parent_entity_guid ) 
                                        WHERE  cm1.content_markup_type_id = @0 
                                               AND cm1.status = @1
                                               AND cm1.product_id = @2
                                               AND cm1.user_id = @3
                                               AND cm1.absolute_page_number IN ({0})) AS ParentInfo 
                                       LEFT JOIN (SELECT Source.parent_entity_guid [Parent], 
                                                    Source.child_entity_guid  [Child], 
                                                    sn.content_markup_id, 
                                                    sn.text, 
                                                    sn.note_type 
                                             FROM   content_markup Cm1 
                                                    JOIN (SELECT cml_p.parent_entity_guid, 
                                                                 cml_p.child_entity_guid, 
                                                                 h.* 
                                                          FROM   highlight h 
                                                                 JOIN content_markup cm 
                                                                   ON( h.content_markup_id = cm.id ) 
                                                                 JOIN content_markup_link cml_p 
                                                                   ON( cm.entity_guid = cml_p.parent_entity_guid )) AS Source 
                                            ON ( Cm1.entity_guid = Source.child_entity_guid ) 
                                            JOIN sticky_note sn 
                                            ON ( sn.content_markup_id = cm1.id )
                                            WHERE Cm1.status = @1) AS ChildInfo 
                                        ON ( ParentInfo.parent = ChildInfo.parent AND ParentInfo.child = ChildInfo.child ) ";
		
			// The same four parameters as GetHighlights are bound, and @1 (active status) is
			// reused in both halves of the query.
			var records = BookReaderStore.Instance.HighlightTable.Query (string.Format(query,BuildINClause(page))
					, (int)Misc.ContentMarkupType.Highlight, (int)ContentMarkupStatus.Active, productId, userId);
		
			// When the LEFT JOIN finds no note, the note ids and type become 0 and the note text
			// stays null. The note type goes through Convert.ToInt32 instead of a cast, so any
			// convertible value the row holds becomes an int.
			var highlightsWithStickNote = records.Select (o => new HighlightDAOView {
			                                              	HighlightId = (int)(o.highlight_Id ?? 0),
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
			}).ToList ();
			return highlightsWithStickNote;
		}

		/// <summary>
		/// Get the Sticky notes
		/// </summary>
		/// <param name="productId">Product identifier.</param>
		/// <param name="userId">User identifier.</param>
		public List<StickyNoteDAOView> GetStickyNotes (string productId, int userId, params int[] page)
		{
			// Returns active sticky notes on the given pages that are not the child of any
			// content_markup_link row. These are standalone notes, because notes attached to
			// highlights come back through GetHighlightsWithStickyNotes.
			string query = @"SELECT sn.text,sn.content_markup_id,cm.absolute_page_number,cm.entity_guid, sn.created_ts 
                 FROM sticky_note sn, content_markup cm 
                 WHERE cm.id = sn.content_markup_id 
                 and cm.content_markup_type_id=@0
                 AND status =@1
                 and product_id = @2
                 and user_id = @3
                 AND cm.absolute_page_number IN ({0})
                 and entity_guid not in(select child_entity_guid from content_markup_link)";
			var records = BookReaderStore.Instance.StickyNoteTable.Query(string.Format(query,BuildINClause(page)), 
				(int)Misc.ContentMarkupType.Sticky, (int)ContentMarkupStatus.Active, productId, userId);
			
			// Each raw row is handed to the StickyNoteDAOView constructor, which reads the
			// selected columns, so column names in the query must match what it expects.
			var stickyNotes = records.Select (x => new StickyNoteDAOView(x));
			return stickyNotes.ToList ();
		}
		
		/// <summary>
		/// Get the important image based on productId , userID, and Pagenumber
		/// </summary>
		/// <param name="productId">Product identifier.</param>
		/// <param name="userId">User identifier.</param>
		public List<ImagesDAOView> GetImportantImages (string productId, int userId, params int[] page)
		{
			// Finds active journal asset markup for the product on the given pages whose ugc type,
			// looked up by name through the ugc_type table, is "image". Assets without a unique_id
			// are excluded, and the query does not filter by user. The aliases such as page_index
			// and file_path are the names that ImagesDAOView reads.
			string query = @"select ja.id as annotationId,jam.absolute_page_number as page_index, jam.entity_guid as GUID,
                ja.journal_asset_markup_id as markupId,ja.image_file_path as file_path,ja.width,ja.height,ja.unique_id
                from journal_asset_markup jam, journal_asset ja,ugc_type u 
                where jam.id=ja.journal_asset_markup_id and jam.ugc_type=u.ugc_type_value 
                and u.ugc_type_name=@0 and jam.status=@1 and jam.product_id=@2 
                and jam.absolute_page_number IN ({0})
                and ja.unique_id is not null";
		
			var records = JournalStore.Instance.JournalAssetMarkupTable.Query (string.Format(query,BuildINClause(page)),
				"image",(int)ContentMarkupStatus.Active, productId);
		
			// Rows are built into views lazily and materialized by ToList, so the query results
			// are fully read before the method returns.
			var images = records.Select (x => new ImagesDAOView (x));
		
			return images.ToList ();
		}
	}
}

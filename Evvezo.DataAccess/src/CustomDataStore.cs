/*
 * Reads and writes book structure through shared table handles on BookReaderStore.Instance:
 * sections with their page ranges and display labels, a content id looked up by product id, page
 * counts, the page list, and per-book attribute values. It also holds SQL text for smart links,
 * media links, sticky notes, highlights and cloud-sync rows. The queries with @n markers take
 * positional parameters passed after the SQL; the {n} ones are format templates. No state is kept
 * between calls besides the single static instance.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Evvezo.DataAccess.Journal;
using Evvezo.DataAccess.TodoClient;
using Evvezo.Storage.DataAccess;
using Massive.SQLite;
using SQLite;
using System;
using System.Collections.Generic;
using AppResources;
using AppResources.Localized;
using Evvezo.DataAccess.BookReader;

namespace Evvezo.DataAccess
{
    public partial class CustomDataStore
    {
        private const string SmartlinksQueryByPageNoAndProductId = @"SELECT at.*
                               FROM anchor_term at
                               INNER JOIN (SELECT id, page_number, term_id
                                            FROM anchor_pos_page 
                                            WHERE page_number = @0) cm 
                                            ON cm.term_id = at.id
                               WHERE at.product_id = @1 AND (at.entity_guid = '' OR (at.entity_guid <> '' AND at.user_id= @2)) AND at.status = @3";

        private const string MedialinksQueryByTermId = @"SELECT id, asset_type, term_id, title, created_ts, modified_ts, target 
                                            FROM media_link 
                                            WHERE term_id = @0";

        /// <summary>
        /// Name/value pairs for one media link, with the columns aliased so rows map straight to
        /// name and value.
        /// </summary>
        private const string MediaLinkPropertiesByMediaLinkId = @"SELECT at.name as name, at.value as value
                               FROM media_link_properties at
                               where media_link_id = @0";

        private const string SmartLinkQueryWithAnchorIdQuery = @"SELECT at.*
                              FROM anchor_term at
                              LEFT JOIN (SELECT id, page_number, term_id
                                          FROM anchor_pos_page
                                          WHERE page_number = @0) app
                              ON at.id = app.term_id
                              WHERE at.product_id = @1 AND at.id = @2;";

        private const string EnhancedStickyQueryWithMarkupId = @"SELECT sn.*, cm.entity_guid as entity_guid
                               FROM sticky_note sn 
                               INNER JOIN (SELECT id, entity_guid
                                            FROM content_markup 
                                            WHERE product_id = @0 AND absolute_page_number = @1 AND id = @2) cm 
                                            ON cm.id = sn.content_markup_id";

        private const string EnhancedStickyQuery = @"SELECT sn.*, cm.entity_guid as entity_guid
                               FROM sticky_note sn 
                               INNER JOIN (SELECT id, entity_guid
                                            FROM content_markup 
                                            WHERE product_id = @0 AND absolute_page_number = @1 AND status = 1 AND user_id = @2) cm 
                                            ON cm.id = sn.content_markup_id";

        private const string GetAssociatedHighlightByContentMarkupQuery = @"SELECT hl.id as id, hl.type as type
                       FROM highlight hl INNER JOIN content_markup cm 
                                         ON cm.id = hl.content_markup_id 
                                         INNER JOIN (SELECT parent_entity_guid
                                                     FROM content_markup_link
                                                     WHERE child_entity_guid = @0) cml
                                         ON cml.parent_entity_guid = cm.entity_guid";

        private const string CheckIfSyncIsNeededForBookQuery = "SELECT count (*) FROM sync_ugc_to_cloud WHERE product_id = @0 AND sync_status = @1";

        private const string SyncUgcToCloudDAOByProductIdQuery = "SELECT * FROM sync_ugc_to_cloud WHERE product_id = {0} AND sync_status = {1} AND entity_type = {2}";

        private const string UpdateContentMarkupVersionQuery = "UPDATE content_markup SET version = {0} WHERE entity_guid = {1}";

        private const string UpdateAnchorTermVersionQuery = "UPDATE anchor_term SET version = {0} WHERE entity_guid = {1}";

        /// <summary>
        /// {1} sits inside IN (...), so it expects a comma-separated list of guid values, not a
        /// single value.
        /// </summary>
        private const string UpdateSyncUgcToCloudStatusQuery = "UPDATE sync_ugc_to_cloud SET sync_status = {0} WHERE entity_guid IN ({1})";

        private const string DeleteSyncUgcToCloudStatusQuery = "DELETE FROM sync_ugc_to_cloud WHERE entity_guid = {0} AND sync_status = {1}";

        /// <summary>
        /// Same join as the next query; this one returns the markup's entity_guid, the next its
        /// numeric id.
        /// </summary>
        private const string GetContentMarkupGuidByHighlightIdQuery = "SELECT cm.entity_guid FROM content_markup cm, highlight hl WHERE cm.id = hl.content_markup_id AND hl.id=@0";

        private const string GetContentMarkupIDByHighlightIdQuery = "SELECT cm.id FROM content_markup cm, highlight hl WHERE cm.id = hl.content_markup_id AND hl.id=@0";

        /// <summary>
        /// Inner joins with page positions and media links mean one row per matching position and
        /// link combination for the term.
        /// </summary>
        private const string GetAnchorTermByPageTermAndUriQuery = "select at.* from anchor_term at \n\t                            inner join anchor_pos_page app on at.id = app.term_id\n\t                            inner join media_link ml on at.id = ml.term_id\n                              where at.product_id = @0 AND at.term_name = @1 AND app.page_number = @2 AND ml.target = @3 AND at.status = @4";

        private const string GetAnchorTermByMediaLinkIdQuery = "select at.* from anchor_term at \n\t                            inner join media_link ml on at.id = ml.term_id\n                              where ml.id = @0";

        /// <summary>
        /// Shared instance created once when the class is first initialized.
        /// </summary>
        public static readonly CustomDataStore Instance = new CustomDataStore();

        /// <summary>
        /// Page ranges come from grouping content_page by section, so a section without pages is
        /// left out by the join; rows are ordered by their first absolute page.
        /// </summary>
        public ObservableCollection<EnhancedContentSectionDAOView> LoadContentSectionDAOsForContentId(int contentId)
        {
            // Keys are upper-case section labels; both CHAPTER and CH map to the same localized
            // chapter word.
            var bookTypeDao = new Dictionary<string, string>
                              {
                                  {"ROOT", Strings.TocCover},
                                  {"TOC", Strings.Contents},
                                  {"CHAPTER", Strings.Chapter},
                                  {"CH", Strings.Chapter},
                                  {"APDX", Strings.Appendix},
                                  {"GLSS", Strings.Glss},
                                  {"CRED", Strings.TocCredits},
                                  {"INDX", Strings.Index},
                                  {"MOD", Strings.Module},
                                  {"SOLN", Strings.TocSolutions},
                              };

            string query = @"SELECT cs.id as contentSectionId, cs.name, cs.section_type_label as shortLabel, cs.section_type_number as sectionNumber, 
                        minPages.first_page_chapter as firstAbsPageForSection, minPages.last_page_chapter as LastAbsPageForSection
                        FROM (select min(cp.absolute_page_number) first_page_chapter, max(cp.absolute_page_number) last_page_chapter, cp.content_section_id as m_cont_sect_id from content_page cp 
                        GROUP BY cp.content_section_id) as minPages join content_section as cs on cs.id = minPages.m_cont_sect_id  where cs.content_id=@0 
                        ORDER BY firstAbsPageForSection";
            var contentSectionDaos = BookReaderStore.Instance.ContentPageTable.Query(query, contentId);
            var enhancedContentSectionDaoViews =
                new ObservableCollection<EnhancedContentSectionDAOView>((from x in contentSectionDaos
                                                                        select new EnhancedContentSectionDAOView(x)).ToList());

            foreach (EnhancedContentSectionDAOView section in enhancedContentSectionDaoViews)
            {
                // A null label becomes empty and is upper-cased, so "ch" and "Ch" both match the
                // CH key.
                var shortLabel = (section.ShortLabel ?? string.Empty).ToUpper();

                if (bookTypeDao.ContainsKey(shortLabel))
                {
                    // Fills the {section} and {nr} tokens of the TOC format; for label "apdx" and
                    // number "2", the format gets the localized appendix word and "2". A null
                    // number removes the {nr} token, as string.Replace does with a null new value.
                    section.LongLabel = AppResourceManager.Instance.TocFormat.Replace("{section}", bookTypeDao[shortLabel]).Replace("{nr}", section.SectionTypeNumber);
                }
                else
                {
                    // Unknown labels: a blank one uses the number-only format, otherwise the label
                    // is shown as stored, with its own casing.
                    section.LongLabel = string.IsNullOrWhiteSpace(section.ShortLabel)
                        ? AppResourceManager.Instance.TocFormatWithNoSection.Replace("{nr}", section.SectionTypeNumber)
                        : AppResourceManager.Instance.TocFormat.Replace("{section}", section.ShortLabel).Replace("{nr}", section.SectionTypeNumber);
                }

            }
            // The labelled items are copied into a fresh collection, separate from the one
            // iterated above.
            return new ObservableCollection<EnhancedContentSectionDAOView>(enhancedContentSectionDaoViews);
        }


        /// <summary>
        /// Returns 0 when no content row has this product id; Convert.ToInt32 turns the 64-bit
        /// value SQLite returns into an int.
        /// </summary>
        public int GetIdByProductId(string productId)
        {
            string queryByProductId = @"select id from content where product_id=@0";
            object idResult = BookReaderStore.Instance.ContentTable.Scalar(queryByProductId, productId);
            if (idResult == null)
            {
                return 0;
            }
            return Convert.ToInt32(idResult);
        }

        public int GetNumberOfPages(int contentId)
        {
            // Counts pages across every section of the content, joining page to section and
            // section to content.
            string query = @"select count(p.id) as total_pages from content_page p,content ci, content_section c where p.content_section_id = c.id and ci.id=c.content_id and ci.id =@0";
            object total_pages = BookReaderStore.Instance.ContentTable.Scalar(query, contentId);
            if (total_pages == null)
            {
                return 0;
            }
            return Convert.ToInt32(total_pages);
        }     
        /// <summary>
        /// Replaces one named attribute of a book: deleting first matters, since inserting first
        /// would let the delete also remove the new row.
        /// </summary>
        public void SetBookAttribute(string name, string value, int aContentId)
        {
            DynamicModel appContentAv = BookReaderStore.Instance.AppContentAvTable;

            SQLiteCommand deleteCommand = appContentAv.CreateDeleteCommand(" attribute_name=@0 and app_content_id=@1", null,
                name, aContentId);

            var itemToInsert = new { attribute_name = name, attribute_value = value, app_content_id = aContentId };
            SQLiteCommand insertCommand = appContentAv.CreateInsertCommand(itemToInsert);

            // Both commands run in one transaction, in list order.
            appContentAv.ExecuteInTransaction(new List<SQLiteCommand>
                                         {
                                             deleteCommand,
                                              insertCommand
                                         });
        }

        /// <summary>
        /// Pages of all sections of a book, ordered by absolute page number.
        /// </summary>
        public IEnumerable<ContentPageDAO> GetContentPagesForBook(int bookContentId)
        {
            var queryForPages = @"SELECT cp.absolute_page_number as absPageNum, cp.page_label as pageLabel, cp.id as pageId, cp.pen_layer_transparency as pen_layer_transparency 
                             FROM content_page as cp, content_section as cs 
                             WHERE cp.content_section_id = cs.id AND cs.content_id=@0 
                             ORDER BY absPageNum";
            var contentPages = BookReaderStore.Instance.ContentPageTable.Query(queryForPages, bookContentId);

            // Null number columns become 0, while a null label stays null; the Select is deferred,
            // so the mapping runs each time the result is enumerated.
            return contentPages.Select(content => new ContentPageDAO
                                                      {
                                                          Absolute_page_number = (int)(content.absPageNum ?? 0),
                                                          Page_label = (string)content.pageLabel,
                                                          Id = (int)(content.pageId ?? 0),
                                                          Pen_layer_transparency = (int)(content.pen_layer_transparency ?? 0)
                                                      });
        }
    }
}

/*
 * Reads anchor terms, their page positions, media links with their properties, and sticky notes
 * from the BookReaderStore tables. Each method runs a named query with positional arguments and
 * wraps every returned dynamic row in a DAO. Sticky-note reads also pass each row's entity_guid to
 * GetHighlightData and copy its Item1 and Item2 into the note. The IEnumerable results are Select
 * projections, so DAOs are built only as the caller enumerates them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Evvezo.DataAccess.BookReader;
using Evvezo.DataAccess.TodoClient;

namespace Evvezo.DataAccess
{
    public partial class CustomDataStore
    {
        public AnchorTermDAO GetAnchorTerm(string productId, int pageNo, int anchorTermId)
        {
            // The argument order here (page, product, term) differs from the sticky queries
            // (product, page) and must match the placeholders in SmartLinkQueryWithAnchorIdQuery.
            IEnumerable<dynamic> anchor_pos_pages =  BookReaderStore.Instance.AnchorTermTable.Query(SmartLinkQueryWithAnchorIdQuery, pageNo, productId, anchorTermId);
            // Returns null when no row matches; if several match, only the first becomes a DAO.
            return anchor_pos_pages.Select(x => new AnchorTermDAO(x)).FirstOrDefault();
        }
        public IEnumerable<AnchorPosPageDAO> GetAnchorPosPageDAOsForTermId(int anchorTermId)
        {
            IEnumerable<dynamic> anchor_pos_pages = BookReaderStore.Instance.AnchorPosPageTable.Query(AnchorPosPageWithAnchorIdQuery, anchorTermId);
            return anchor_pos_pages.Select(x => new AnchorPosPageDAO(x));
        }

        public IEnumerable<MediaLinkDAO> GetMediaLinksForTermId(int anchorTermId)
        {
            IEnumerable<dynamic> medialinks = BookReaderStore.Instance.MediaLinkTable.Query(MediaLinksWithAnchorIdQuery, anchorTermId);
            return medialinks.Select(x => new MediaLinkDAO(x));
        }

        public IEnumerable<MediaLinkPropertiesDAO> GetMediaLinkPropertiesForMediaLinkId(int mediaLinkId)
        {
            // The query names media_link_properties, so MediaLinkTable only supplies the connection.
            IEnumerable<dynamic> medialink_properties = BookReaderStore.Instance.MediaLinkTable.Query(MediaLinkPropertiesWithMediaLinkIdQuery, mediaLinkId);
            // The initializer runs after the constructor, so MediaLinkId always equals the
            // requested id whatever the row held.
            return medialink_properties.Select(x => new MediaLinkPropertiesDAO(x) { MediaLinkId = mediaLinkId });
        }


        /// <summary>
        /// Applies the same per-row highlight merge as GetStickiesForContentMarkup but returns only
        /// the first note, or null when none match.
        /// </summary>
        public EnhancedStickyNoteDAO GetStickyWithMarkupId(string productId, int pageNo, int content_markup_id)
        {
            IEnumerable<dynamic> sticky = BookReaderStore.Instance.StickyNoteTable.Query(EnhancedStickyQueryWithMarkupId, productId, pageNo, content_markup_id);
            return sticky.Select(x =>
            {
                var markupEntityGuid = x.entity_guid;
                dynamic highlightData = GetHighlightData(markupEntityGuid);
                var highlight = new EnhancedStickyNoteDAO(x);
                // With no highlight data, HighlightType and Highlight_id keep whatever the DAO
                // constructor set.
                if (highlightData != null)
                {
                    highlight.HighlightType = highlightData.Item2;
                    highlight.Highlight_id = highlightData.Item1;
                }
                return highlight;
            }).FirstOrDefault();
        }
        public ObservableCollection<EnhancedStickyNoteDAO> GetStickiesOnPage(string ProductId, int pageNo, int userId)
        {
            // The ObservableCollection constructor enumerates the projection, so every highlight
            // lookup runs here, once per note.
            return new ObservableCollection<EnhancedStickyNoteDAO>(GetStickiesForContentMarkup(EnhancedStickyQuery, ProductId, pageNo, userId));
        }

        public List<SyncUgcToCloudDAO> GetSyncableObjectForBook(IDataStore dataStore, string productId, string entityType)
        {
            // Copying into a List runs the query and builds all DAOs before returning.
            return new List<SyncUgcToCloudDAO>(GetSyncUgcToCloudDAOForProductId(SyncUgcToCloudDAOByProductIdQuery, productId, entityType));
        }

        private IEnumerable<EnhancedStickyNoteDAO> GetStickiesForContentMarkup(string templatedQuery, string product_id, int abs_page_number, int user_id)
        {
            // ToList runs the query once, but GetHighlightData is called per note each time the
            // returned sequence is enumerated.
            List<dynamic> sticky = BookReaderStore.Instance.StickyNoteTable.Query(templatedQuery, product_id, abs_page_number, user_id).ToList();
            return sticky.Select(x => {
                var markupEntityGuid = x.entity_guid;
                dynamic highlightData = GetHighlightData(markupEntityGuid);
                var highlight = new EnhancedStickyNoteDAO(x);
                if (highlightData != null)
                {
                    highlight.HighlightType = highlightData.Item2;
                    highlight.Highlight_id = highlightData.Item1;
                }
                return highlight; 
            });
        }
    }
}

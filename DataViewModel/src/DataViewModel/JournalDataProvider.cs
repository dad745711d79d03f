using System.Collections.Generic;
using System.Linq;
using DataViewModel.Model;
using Evvezo.DataAccess;
using Evvezo.DataAccess.BookReader;

namespace DataViewModel
{
    /// <summary>
    /// Reads a journal from the journal data store and shapes it per page for the journal view.
    /// </summary>
    public class JournalDataProvider : IJournalDataProvider
    {
        private readonly IJournalDataStore _journalDataStore;

        public JournalDataProvider(IJournalDataStore journalDataStore)
        {
            _journalDataStore = journalDataStore;
        }

        public ContentDAOView GetProductDetails(string productId, int userId, bool isLocalUser)
        {
            return _journalDataStore.GetProductDetails(productId, userId, isLocalUser);
        }

        public JournalPageContentViewModel GetContentForPage(string productId, int userId, bool isLocalUser, int page)
        {
            return GetContentForPages(productId, userId, isLocalUser, new HashSet<int> { page }).FirstOrDefault();
        }

        /// <summary>
        /// Bookmarks, highlights and sticky notes are the user's; the important images are the
        /// device's own journal assets, so only the local user's journal shows them.
        /// </summary>
        public List<JournalPageContentViewModel> GetContentForPages(string productId, int userId, bool isLocalUser, HashSet<int> pageIndexes)
        {
            var pages = pageIndexes.OrderBy(p => p).ToArray();
            var labels = _journalDataStore.GetPageLabel(productId, pages);
            var bookmarks = _journalDataStore.GetBookmark(productId, userId, pages);
            var highlights = _journalDataStore.GetHighlights(productId, userId, pages)
                .Concat(_journalDataStore.GetHighlightsWithStickyNotes(productId, userId, pages)).ToList();
            var stickyNotes = _journalDataStore.GetStickyNotes(productId, userId, pages);
            var images = isLocalUser ? _journalDataStore.GetImportantImages(productId, userId, pages) : new List<Evvezo.DataAccess.Journal.ImagesDAOView>();

            return pages.Select(page => new JournalPageContentViewModel
            {
                PageIndex = page,
                PageLabel = labels.Where(l => l.Item1 == page).Select(l => l.Item2).FirstOrDefault(),
                Bookmark = bookmarks.Where(b => b.PageIndex == page).Select(b => new Bookmark
                {
                    ContentMarkupId = b.ContentMarkupId,
                    BookmarkText = b.Name,
                    PageIndex = b.PageIndex,
                    BookmarkGUID = b.BookmarkGUID,
                    CreatedTimestamp = b.CreatedTimestamp
                }).FirstOrDefault(),
                Highlights = highlights.Where(h => h.PageIndex == page).Select(h => new Highlight
                {
                    Id = h.HighlightId,
                    HighlightGUID = h.HighlightGUID,
                    StickyNoteGUID = h.StickyNoteGUID,
                    PageIndex = h.PageIndex,
                    HighlightType = (HighlightType)h.HighlightType,
                    HighlightText = h.HighlightText,
                    StickyNoteText = h.StickyNoteText
                }).ToList(),
                StickyNotes = stickyNotes.Where(s => s.PageIndex == page).Select(s => new StickyNote
                {
                    ContentMarkupId = s.ContentMarkupId,
                    StickyNoteText = s.Text,
                    PageIndex = s.PageIndex,
                    EntityGUID = s.EntityGUID,
                    CreatedTimestamp = s.CreatedTimestamp
                }).ToList(),
                ImportantImages = images.Where(i => i.PageIndex == page).Select(i => new ImportantImages
                {
                    AnnotationId = i.JournalAssetId,
                    PageIndex = i.PageIndex,
                    FilePath = i.FilePath
                }).ToList(),
                PageLoaded = true
            }).ToList();
        }
    }
}

/*
 * Read contract for one product's journal data: its details, page labels as number and text pairs,
 * and a user's bookmarks, highlights, sticky notes and important images.
 */
using Evvezo.DataAccess.BookReader;
using Evvezo.DataAccess.Journal;
using System;
using System.Collections.Generic;

namespace Evvezo.DataAccess
{
    public interface IJournalDataStore
    {
        /// <summary>
        /// The isLocalUser flag is passed alongside the user id.
        /// </summary>
        ContentDAOView GetProductDetails(string productId, int userId, bool isLocalUser);
        /// <summary>
        /// The params page array lets a caller pass any number of page numbers.
        /// </summary>
        List<Tuple<int, String>> GetPageLabel(string productId, params int[] page);
        List<BookMarkDAOView> GetBookmark(string productId, int userId, params int[] page);
        List<HighlightDAOView> GetHighlights(string productId, int userId, params int[] page);
        List<HighlightDAOView> GetHighlightsWithStickyNotes(string productId, int userId, params int[] page);
        List<StickyNoteDAOView> GetStickyNotes(string productId, int userId, params int[] page);
        List<ImagesDAOView> GetImportantImages(string productId, int userId, params int[] page);
    }
}

using Evvezo.DataAccess;
using Evvezo.DataAccess.BookReader;
using Evvezo.TextBooks.Reader;
using Evvezo.TextBooks.Reader.StickyNotes;
using Evvezo.Tests.Reader;
using Misc;
using Xunit;

namespace Evvezo.Tests.Journal
{
    [Collection("Databases")]
    public class JournalTests
    {
        /// <summary>
        /// JournalPageViewModel lists the pages through JournalDataProvider, whose page content holds
        /// StickyNote (a WPF Visibility field): these are the store calls under them.
        /// </summary>
        [Fact]
        public void TheJournalListsTheBooksAnnotatedPagesWithTheirNotes()
        {
            var productId = ReaderTests.NewProductId();
            var book = ReaderTests.InstallBook(productId);
            var user = DeviceUtils.UserId;
            var bookmarks = new BookmarksManager(book, 2, user);
            bookmarks.RefreshBookmarks();
            bookmarks.AddBookmarkToDB();
            new StickyNoteManager(book, 3) { CurrentUser = user }.SaveOrUpdateStickyNote(
                new EnhancedStickyNoteDAO { Left_position = "10", Top_position = "20", TextBoxText = "Remember mitosis", Highlight_id = -1 });

            var journal = new JournalDataStore();
            var pages = journal.GetProductDetails(productId, user, true).PagesWithContent.ToArray();
            Assert.Equal(new[] { 2, 3 }, pages);
            Assert.Equal(new[] { Tuple.Create(2, "1"), Tuple.Create(3, "2") }, journal.GetPageLabel(productId, pages));
            Assert.Equal(2, Assert.Single(journal.GetBookmark(productId, user, pages)).PageIndex);
            var note = Assert.Single(journal.GetStickyNotes(productId, user, pages));
            Assert.Equal((3, "Remember mitosis"), (note.PageIndex, note.Text));
        }
    }
}

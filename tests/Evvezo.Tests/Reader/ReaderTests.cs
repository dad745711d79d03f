using DataViewModel;
using DataViewModel.Model;
using Evvezo.DataAccess;
using Evvezo.DataAccess.BookReader;
using Evvezo.DataAccess.TodoClient;
using Evvezo.TextBooks.Reader;
using Evvezo.TextBooks.Reader.SmartLinks;
using Evvezo.TextBooks.Reader.StickyNotes;
using Evvezo.Tests.DataAccess;
using Misc;
using NativeReader;
using Xunit;

namespace Evvezo.Tests.Reader
{
    /// <summary>
    /// The reader's notes are stored in the book database and each change leaves exactly one entry
    /// per note in the queue the cloud sync pushes (sync_ugc_to_cloud, READY); the licence check
    /// lets a book without licence show every page.
    /// </summary>
    [Collection("Databases")]
    public class ReaderTests
    {
        internal static string NewProductId() => "978" + Guid.NewGuid().ToString("N").Substring(0, 10);

        /// <summary>A book of three pages ("i", "1", "2") in one chapter, as MetaInstaller writes it.</summary>
        internal static BookInstance InstallBook(string productId)
        {
            var store = BookReaderStore.Instance;
            int contentId = store.CreateContentDAO("Biology", 1, "PDF", "downloaded", "thumbs", productId, 100, 100, "book", productId);
            int chapter = store.CreateContentSectionDAO("Cells", "ch", "1", contentId, 1);
            store.CreateContentPageDAO(1, "i", chapter, 0, 0, 200, 300, 0.5);
            store.CreateContentPageDAO(2, "1", chapter, 0, 0, 200, 300, 0.5);
            store.CreateContentPageDAO(3, "2", chapter, 0, 0, 200, 300, 0.5);
            return new BookInstance(productId);
        }

        private static List<SyncUgcToCloudDAO> Queued(string productId, string entityType) =>
            CustomDataStore.Instance.GetSyncableObjectForBook(TodoClientStore.Instance.GetDataStore(), productId, entityType);

        [Fact]
        public void ABookmarkIsStoredRemovedAndRevivedWithOneQueuedEntry()
        {
            var productId = NewProductId();
            var bookmarks = new BookmarksManager(InstallBook(productId), 2, DeviceUtils.UserId);
            bookmarks.RefreshBookmarks();

            bookmarks.AddBookmarkToDB();
            Assert.True(bookmarks.IsPagedBookmarked);
            var markup = CustomDataStore.Instance.LoadContentMarkupDAOByID(bookmarks.CurrentPageBookmark.Content_markup_id);
            Assert.Equal(2, markup.Absolute_page_number);
            Assert.Equal(markup.Entity_guid, Assert.Single(Queued(productId, "bookmark")).Entity_guid);

            // A removal is a soft delete: the row stays, marked removed, and replaces the queued entry.
            bookmarks.RemoveBookmarkFromDB();
            Assert.False(bookmarks.IsPagedBookmarked);
            Assert.Equal((int)ContentMarkupStatus.Removed, CustomDataStore.Instance.LoadContentMarkupDAOByID(markup.Id).Status);
            Assert.Equal(markup.Entity_guid, Assert.Single(Queued(productId, "bookmark")).Entity_guid);

            // Bookmarking the page again revives the same markup rather than adding another.
            bookmarks.AddBookmarkToDB();
            Assert.Equal(markup.Id, bookmarks.CurrentPageBookmark.Content_markup_id);
            Assert.Single(bookmarks.Bookmarks);
            Assert.Single(Queued(productId, "bookmark"));
        }

        [Fact]
        public void AStickyNoteIsSavedUpdatedAndDeletedWithOneQueuedEntry()
        {
            var productId = NewProductId();
            var stickies = new StickyNoteManager(InstallBook(productId), 3) { CurrentUser = DeviceUtils.UserId };
            var note = new EnhancedStickyNoteDAO { Left_position = "10", Top_position = "20", TextBoxText = "first", Highlight_id = -1 };

            Assert.True(stickies.SaveOrUpdateStickyNote(note));
            Assert.True(note.Id > 0);
            Assert.Contains("first", Assert.Single(Queued(productId, "sticky")).Entity);

            note.TextBoxText = "second";
            Assert.True(stickies.SaveOrUpdateStickyNote(note));
            Assert.Contains("second", Assert.Single(Queued(productId, "sticky")).Entity);
            stickies.ReloadStickies(3);
            Assert.Equal("second", Assert.Single(stickies.Stickies).TextBoxText);

            Assert.True(stickies.DeleteStickyNote(stickies.Stickies[0]));
            Assert.Empty(stickies.Stickies);
            stickies.ReloadStickies(3);
            Assert.Empty(stickies.Stickies);
            Assert.Single(Queued(productId, "sticky"));
            // A note that was never stored is refused.
            Assert.False(stickies.DeleteStickyNote(new EnhancedStickyNoteDAO()));
        }

        [Fact]
        public void AnotherUsersSmartLinkIsNotDeletedAndAStoredLinkIsQueued()
        {
            var productId = NewProductId();
            var book = InstallBook(productId);
            var anchorTerm = new AnchorTermDAO
            {
                ProductId = productId, TermName = "cell", ProductVersion = 1, Status = (int)Enumerations.AnchorTermStatus.Visible,
                SourceType = (int)Enumerations.SmartLinkSourceType.Ugc, TermType = (int)Enumerations.AnchorTermType.Link,
                EntityGuid = CustomDataStore.ConstructEntityGuid(Enumerations.UgcType.Smartlink), TermRegion = string.Empty, UserId = 7
            };
            Assert.True(CustomDataStore.Instance.InsertSmartlinkIntoDB(anchorTerm,
                new MediaLinkDAO { AssetType = "web", Title = "Cells", Target = "http://127.0.0.1:18080/web/cells" },
                new List<MediaLinkPropertiesDAO>(), new List<AnchorPosPageDAO> { new AnchorPosPageDAO { PageNumber = 2 } }));

            // Only user-made links of the user whose links are shown can be deleted.
            var links = new SmartLinksDataProvider(book) { CurrentUser = 8 };
            Assert.False(links.DeleteUserGeneratedSmartLink(productId, 2, "cell", "http://127.0.0.1:18080/web/cells"));
            Assert.Empty(Queued(productId, "smartlink"));

            // (The owner's deletion needs the page's links loaded, whose frames are WPF types.)
            var stored = CustomDataStore.Instance.GetAnchorTerm(productId, 2, "cell", "http://127.0.0.1:18080/web/cells");
            SmartLinksDataProvider.StoreInUgcToCloud(productId, 2, stored.Id);
            Assert.Equal(anchorTerm.EntityGuid, Assert.Single(Queued(productId, "smartlink")).Entity_guid);
        }

        [Fact]
        public async Task TheLicenceCheckGivesABookWithoutLicenceThePageAskedFor()
        {
            var productId = NewProductId();
            var book = InstallBook(productId);
            var folder = await WindowsStorageWrapperFactory.GetWrapper().GetBookFolderNameAsync(productId);
            File.Copy(Evvezo.Tests.NativeReader.NativeReaderTests.WritePdf("Preface", "Cells", "Atoms"), Path.Combine(folder, productId + ".pdf"));
            await book.Initialize();

            // (A licence the stand-in refuses ends in a dialog, a WPF window that can't load here.)
            var free = await new DRMValidator(() => book, () => 0).CheckLicenseNextPage(3);
            Assert.False(free.ExitRequested);
            Assert.Equal(3, free.PageNo);
        }

        [Fact]
        public async Task APageTheBookDoesNotHaveGetsNoThumbnailOnceTheBookIsRead()
        {
            var productId = NewProductId();
            InstallBook(productId);
            var thumbnail = ThumbnailsGenerator.Instance.GetStreamForThumbnail<Stream>(productId, 9);
            Assert.Same(thumbnail, await Task.WhenAny(thumbnail, Task.Delay(10000)));
            Assert.Null(await await thumbnail);
        }

        [Fact]
        public async Task AHighlightDraggedAcrossTextIsStoredWithItsPositionsQueuedAndDrawn()
        {
            var productId = NewProductId();
            var book = InstallBook(productId);
            var folder = await WindowsStorageWrapperFactory.GetWrapper().GetBookFolderNameAsync(productId);
            File.Copy(Evvezo.Tests.NativeReader.NativeReaderTests.WritePdf("Introduction", "Cells divide"), Path.Combine(folder, productId + ".pdf"));
            await book.Initialize();
            var provider = new HighlightsOnlyProvider(book) { CurrentUser = DeviceUtils.UserId };

            using (var page = new Page(book.PdfBook, 2))
            {
                provider.AttachHighlights(page);
                // The surface is the page's size in points; the text's baseline is 150 points down.
                page.setSurface(200, 300, new byte[200 * 300 * 4]);
                Assert.False(page.addHighlight(25, 60, 140, 60));
                Assert.True(page.addHighlight(25, 145, 140, 145));

                var stored = Assert.Single(CustomDataStore.Instance.GetActiveHighlights(2, productId, DeviceUtils.UserId).Cast<HighlightDAO>());
                Assert.Equal("Cells divide", stored.Text);
                Assert.Equal("{\"textTokenIndex\":0,\"textSpanIndex\":0}", stored.Start_position);
                Assert.Equal("{\"textTokenIndex\":1,\"textSpanIndex\":5}", stored.End_position);
                var queued = Assert.Single(Queued(productId, "highlight"));
                Assert.Contains("\"endPosition\":{\"textTokenIndex\":1,\"textSpanIndex\":5}", queued.Entity);
                // The stored highlight is drawn on the page, where a tap finds it.
                Assert.Equal(stored.Id, page.getHighlightAt(100, 145).highlightId);
            }
        }

        private sealed class HighlightsOnlyProvider : PageImageProvider
        {
            public HighlightsOnlyProvider(BookInstance book) : base(book) { }
            protected override global::NativeReader.Rect DeviceBoundary { get; set; }
            public override global::NativeReader.Rect ImageBoundary { get; set; }
            protected override Task AddLinkIndicatorToPage(string bookPath, SmartLinkBaseObject link) => Task.CompletedTask;
            protected override Task ProcessHighlightSnapshot(int highlightId, HighlightChangedState state) => Task.CompletedTask;
        }
    }
}

using DataViewModel;
using Evvezo.ContentDelivery.Sync;
using Evvezo.ContentDelivery.Sync.Pull;
using Evvezo.ContentDelivery.Sync.Push;
using Evvezo.DataAccess;
using Evvezo.DataAccess.BookReader;
using EvvezoServer;
using Misc;
using Xunit;
using UgcType = Misc.Enumerations.UgcType;

namespace Evvezo.Tests.ContentDelivery
{
    [Collection("server")]
    public class SyncTests
    {
        private const string ProductId = "sync-book-1";

        private static int NewBook()
        {
            return BookReaderStore.Instance.CreateContentDAO("Synced book", (int)ContentTypeEnum.Book, "PDF", "active", "", ProductId, 0, 0, "book", ProductId);
        }

        /// <summary>
        /// Queues a stored note for the cloud the way the reader's managers do.
        /// </summary>
        private static string Queue(object ugc, int markupId, UgcType ugcType)
        {
            var markup = BookReaderStore.Instance.LoadContentMarkupDAOs().Single(m => m.Id == markupId);
            TodoClientStore.Instance.CreateSyncUgcToCloudDAO(markup.Entity_guid, SyncUtils.GetJsonFromUgc(ugc, markup), Enumerations.GetUgcType(ugcType), ProductId, 1);
            return markup.Entity_guid;
        }

        [Fact]
        public async Task SyncPushesNotesAndPullsThemBackIntoAnEmptyDatabase()
        {
            using (var server = new StandInServer())
            {
                server.Start();
                await ContentDeliveryTestSupport.OpenStores();
                await ContentDeliveryTestSupport.RegisterDevice();
                var contentId = NewBook();
                ContentMarkupDAO Markup(int page) => new ContentMarkupDAO
                {
                    Content_id = contentId, Product_id = ProductId, Absolute_page_number = page, Status = (int)ContentMarkupStatus.Active,
                    Version = 1, Device_id = DeviceUtils.DeviceId, UserId = DeviceUtils.UserId, Product_version = 1,
                    Entity_guid = "sync-test-" + Guid.NewGuid().ToString("N")
                };
                var bookmarkId = CustomDataStore.Instance.InsertBookmarkIntoDataBase(new BookmarkDAO { Name = "Start here" }, Markup(2));
                var bookmarkGuid = Queue(BookReaderStore.Instance.LoadBookmarkDAOsByContentMarkupId(bookmarkId).Single(), bookmarkId, UgcType.Bookmark);
                var highlightId = CustomDataStore.Instance.InsertHighlightIntoDataBase(new HighlightDAO
                {
                    Type = (int)HighlightType.Blue, Text = "cells divide",
                    Start_position = "{\"textTokenIndex\":3,\"textSpanIndex\":7}", End_position = "{\"textTokenIndex\":5,\"textSpanIndex\":9}"
                }, Markup(3));
                var highlightGuid = Queue(CustomDataStore.Instance.LoadHighlightDAOByMarkupID(BookReaderStore.Instance.GetDataStore(), highlightId), highlightId, UgcType.Highlight);
                var stickyId = CustomDataStore.Instance.InsertStickyIntoDataBase(new StickyNoteDAO
                {
                    Text = "Remember mitosis", Left_position = "120", Top_position = "80", Width = 200, Height = 200, Note_type = StickyType.Contextual.ToString()
                }, Markup(4), null);
                var stickyGuid = Queue(CustomDataStore.Instance.GetStickyWithMarkupId(ProductId, 4, stickyId), stickyId, UgcType.Sticky);
                var smartlinkGuid = "sync-test-" + Guid.NewGuid().ToString("N");
                CustomDataStore.Instance.InsertAnchorTerm(new AnchorTermDAO
                {
                    EntityGuid = smartlinkGuid, TermName = "Cell atlas", ProductId = ProductId, ProductVersion = 1, SourceType = 2, TermType = 2,
                    Status = 1, Version = 1, UserId = DeviceUtils.UserId, TermRegion = "", SectionName = "", PageLabelRange = "5", PronunciationUrl = ""
                }, new MediaLinkDAO { AssetType = "web", Target = "http://127.0.0.1:18080/web/atlas", Title = "Cell atlas" },
                    new List<MediaLinkPropertiesDAO> { new MediaLinkPropertiesDAO { Name = "permission", Value = "1" } }, new List<AnchorPosPageDAO> { new AnchorPosPageDAO { PageNumber = 5 } });
                var smartlink = BookReaderStore.Instance.AnchorTermTable.All("WHERE entity_guid=@0", "", 0, "*", smartlinkGuid).Select(x => new AnchorTermDAO(x)).Single();
                TodoClientStore.Instance.CreateSyncUgcToCloudDAO(smartlinkGuid, SyncUtils.GetJsonFromAnchorTerm(smartlink, 5), Enumerations.GetUgcType(UgcType.Smartlink), ProductId, 1);

                var push = new SyncPushService();
                Assert.True(await push.PushLocalChanges(ProductId, UgcType.Bookmark));
                Assert.True(await push.PushLocalChanges(ProductId, UgcType.Highlight));
                Assert.True(await push.PushLocalChanges(ProductId, UgcType.Sticky));
                Assert.True(await push.PushLocalChanges(ProductId, UgcType.Smartlink));
                Assert.Equal(4, server.GetUgc(ProductId).Count);

                // The book's notes are gone from this device: it starts again from an empty book.
                CustomDataStore.Instance.CleanupBookInBookReader(ProductId, CustomDataStore.Instance.GetContentById(BookReaderStore.Instance.ContentTable, ProductId).Single());
                NewBook();
                Assert.Null(CustomDataStore.Instance.LoadContentMarkupDAOByGuid(bookmarkGuid));

                Assert.True(await new SyncPullService().PullRemoteUpdates(ProductId));

                var bookmark = CustomDataStore.Instance.LoadContentMarkupDAOByGuid(bookmarkGuid);
                Assert.Equal(2, bookmark.Absolute_page_number);
                Assert.Equal("Start here", BookReaderStore.Instance.LoadBookmarkDAOsByContentMarkupId(bookmark.Id).Single().Name);
                var highlight = CustomDataStore.Instance.LoadHighlightDAOByMarkupID(BookReaderStore.Instance.GetDataStore(), CustomDataStore.Instance.LoadContentMarkupDAOByGuid(highlightGuid).Id);
                Assert.Equal("cells divide", highlight.Text);
                Assert.Equal((int)HighlightType.Blue, highlight.Type);
                Assert.Equal("{\"textTokenIndex\":3,\"textSpanIndex\":7}", highlight.Start_position);
                Assert.Equal("{\"textTokenIndex\":5,\"textSpanIndex\":9}", highlight.End_position);
                var sticky = CustomDataStore.Instance.LoadStickyDAOByMarkupID(BookReaderStore.Instance.GetDataStore(), CustomDataStore.Instance.LoadContentMarkupDAOByGuid(stickyGuid).Id);
                Assert.Equal("Remember mitosis", sticky.Text);
                Assert.Equal("120", sticky.Left_position);
                var pulledSmartlink = BookReaderStore.Instance.AnchorTermTable.All("WHERE entity_guid=@0", "", 0, "*", smartlinkGuid).Select(x => new AnchorTermDAO(x)).Single();
                var mediaLink = CustomDataStore.Instance.GetMediaLinksForTermId(pulledSmartlink.Id).Single();
                Assert.Equal("http://127.0.0.1:18080/web/atlas", mediaLink.Target);
                Assert.Contains(CustomDataStore.Instance.GetMediaLinkPropertiesForMediaLinkId(mediaLink.Id), p => p.Name == "permission" && p.Value == "1");
                Assert.Contains(server.UgcAcknowledgements, ack => ack.Contains("\"failedEntities\":[]"));
            }
        }
    }
}

using System.Dynamic;
using AppResources.Localized;
using Evvezo.DataAccess;
using Evvezo.DataAccess.BookReader;
using Evvezo.Storage.DataAccess.DataStore;
using Misc;
using Xunit;
using CmContentDAO = Evvezo.DataAccess.ContentManager.ContentDAO;

namespace Evvezo.Tests.DataAccess
{
    [Collection("Databases")]
    public class DataStoresTests
    {
        private const int User = 7;
        private static readonly ContentManagerStore Cms = ContentManagerStore.Instance;
        private static readonly BookReaderStore Brs = BookReaderStore.Instance;
        private static readonly CustomDataStore Cds = CustomDataStore.Instance;

        private static string NewProductId() => "978" + Guid.NewGuid().ToString("N").Substring(0, 10);

        /// <summary>A book in both stores with a cover and one chapter of two pages, as MetaInstaller writes it.</summary>
        private static (int cmId, int brId, int chapterId) InstallBook(string productId)
        {
            int cmId = Cms.CreateContentDAO("Biology", 1, "PDF", "downloaded", "thumbs\\b_100.jpg", "thumbs", productId, 100, 100, "book", productId);
            int brId = Brs.CreateContentDAO("Biology", 1, "PDF", "downloaded", "thumbs", productId, 100, 100, "book", productId);
            int cover = Brs.CreateContentSectionDAO("Cover", "ROOT", "", brId, 0);
            int chapter = Brs.CreateContentSectionDAO("Cells", "ch", "1", brId, 1);
            Brs.CreateContentPageDAO(1, "i", cover, 0, 0, 600, 800, 0.5);
            Brs.CreateContentPageDAO(2, "1", chapter, 0, 0, 600, 800, 0.5);
            Brs.CreateContentPageDAO(3, "2", chapter, 0, 0, 600, 800, 0.5);
            return (cmId, brId, chapter);
        }

        private static ContentMarkupDAO Markup(string productId, int contentId, int page) =>
            new ContentMarkupDAO { Content_id = contentId, Absolute_page_number = page, Status = 1, Product_id = productId, UserId = User };

        [Fact]
        public async Task FiveDatabasesAreCreatedFromTheScriptsAndReopenedOnTheNextStart()
        {
            var folder = await WindowsStorageWrapperFactory.GetWrapper().GetDatabasesFolder();
            foreach (var db in new[] { "0000000000000001.db", "0000000000000002.db", "0000000000000003.db", "0000000000000004.db", "0000000000000005.db" })
            {
                Assert.True(new FileInfo(Path.Combine(folder, db)).Length > 0, db);
            }
            Assert.Equal(new long[] { 1, 2, 3 }, Brs.LoadFlashcardsRatingDAOs().Select(r => (long)r.Rating_value));
            Assert.Equal("#FFFFF200", Cds.GetHighlightTypWithId(1).Color);
            Assert.Contains(JournalStore.Instance.LoadUgcTypeDAOs(), t => t.Ugc_type_name == "image");
            Assert.Empty(BookMetadataStore.Instance.LoadEducationalInstitutionsDAOs());
            int entry = JournalStore.Instance.CreateJournalAssetMarkupDAO(NewProductId(), 1, 1, 1, "note", 1, 0, 1, 1500, 1, 1);

            // Only the stores that no other test folder uses are started again (they are process-wide).
            await JournalStore.Instance.InitializeStore();
            await BookMetadataStore.Instance.InitializeStore();

            Assert.False(JournalStore.Instance.GetDataStore().IsNew());
            Assert.False(BookMetadataStore.Instance.GetDataStore().IsNew());
            Assert.Equal(2, JournalStore.Instance.LoadUgcTypeDAOs().Count);
            Assert.Contains(JournalStore.Instance.LoadJournalAssetMarkupDAOs(), m => m.Id == entry);
        }

        [Fact]
        public void BookCatalogueRowTocAndPages()
        {
            var productId = NewProductId();
            var (cmId, brId, chapter) = InstallBook(productId);
            Cms.UpdateContentLastOpenedTSDAO(cmId, 500);
            Cms.CreateAppContentAvDAO("publisher", "Acme", cmId);

            CmContentDAO row = Cms.LoadContentDAOs().Single(c => c.Product_id == productId);
            Assert.Equal(cmId, row.Id);
            Assert.Equal("thumbs\\b_100.jpg", row.Thumbnail_file_path);
            Assert.Equal(500, row.Last_opened_ts);
            Assert.Equal(cmId, Cms.GetContentDAO(productId).Id);
            Assert.Equal("Acme", Cms.GetBookAttribute("publisher", cmId));

            Assert.Equal(brId, Brs.SelectContentIdByProductId(productId));
            Assert.Equal(brId, Cds.GetIdByProductId(productId));
            var toc = Cds.LoadContentSectionDAOsForContentId(brId);
            Assert.Equal(new[] { Strings.TocCover + " ", Strings.Chapter + " 1" }, toc.Select(s => s.LongLabel));
            Assert.Equal(3, Cds.GetNumberOfPages(brId));
            Assert.Equal(new[] { "i", "1", "2" }, Cds.GetContentPagesForBook(brId).Select(p => p.Page_label));
            Assert.Equal(2, Brs.LoadContentPageDAOsForSectionId(chapter).Count);

            Cds.SetBookAttribute("CurrentLeftPageNo", "2", brId);
            Cds.SetBookAttribute("CurrentLeftPageNo", "3", brId);
            Assert.Equal("3", Brs.GetBookAttribute("CurrentLeftPageNo", brId));
        }

        [Fact]
        public void HighlightAndStickyNoteLinkedToIt()
        {
            var productId = NewProductId();
            var (_, brId, _) = InstallBook(productId);

            var highlightMarkup = Markup(productId, brId, 2);
            int highlightMarkupId = Cds.InsertHighlightIntoDataBase(new HighlightDAO { Type = 3, Text = "mitosis", Start_position = "a", End_position = "b" }, highlightMarkup);
            var highlight = Cds.LoadHighlightDAOByMarkupID(null, highlightMarkupId);
            Assert.Equal("mitosis", highlight.Text);
            Assert.Equal(highlightMarkup.Entity_guid, Cds.GetContentMarkupGuidByHighlightId(highlight.Id));

            int stickyMarkupId = Cds.InsertStickyIntoDataBase(new StickyNoteDAO { Text = "remember", Left_position = "10", Top_position = "20", Width = 100, Height = 50, Note_type = "1" },
                Markup(productId, brId, 2), highlightMarkup.Entity_guid);
            Assert.True(stickyMarkupId > 0);
            var sticky = Assert.Single(Cds.GetStickiesOnPage(productId, 2, User));
            Assert.Equal("remember", sticky.TextBoxText);
            Assert.Equal(3, sticky.HighlightType);
            Assert.Equal(highlight.Id, sticky.Highlight_id);
            Assert.Equal("10", Cds.LoadStickyDAOByMarkupID(null, stickyMarkupId).Left_position);
        }

        [Fact]
        public void TermsCoursesAndActivities()
        {
            Assert.Equal(Strings.SampleTermText, Cms.LoadTermDAOs().Single(t => t.Id == 1).Term_name);
            Assert.Contains(Cms.LoadTermActivityDAOs(), ta => ta.Activity_id == 1 && ta.Term_id == 1);

            int termId = Cms.CreateTermDAO("Fall", "active", 0, 0, 1);
            int courseId = Cms.CreateActivityDAO("Biology 101", "#84ba67", 10, 10, 1, 2, 3);
            Cms.CreateTermActivityDAO(courseId, termId);
            Cms.CreateActivityContentDAO(courseId, 42);
            Cms.UpdateTermNameDAO("Fall term", termId);
            Cms.UpdateActivityNameDAO("Bio 101", courseId);

            Assert.Equal("Fall term", Cms.LoadTermDAOs().Single(t => t.Id == termId).Term_name);
            var course = Cms.LoadActivityDAOs().Single(a => a.Id == courseId);
            Assert.Equal(("Bio 101", "#84ba67", 2, 3), (course.Activity_name, course.Color, course.Layout_position, course.Size));
            Assert.Contains(Cms.LoadTermActivityDAOs(), ta => ta.Activity_id == courseId && ta.Term_id == termId);
            Assert.Contains(Cms.LoadActivityContentDAOs(), ac => ac.Activity_id == courseId && ac.Content_id == 42);

            Assert.True(Cms.DeleteActivityContentDAO(courseId, 42));
            Assert.True(Cms.DeleteTermActivityDAOByTermId(termId));
            Assert.True(Cms.DeleteActivityDAO(courseId));
            Assert.True(Cms.DeleteTermDAO(termId));
            Assert.DoesNotContain(Cms.LoadTermDAOs(), t => t.Id == termId);
            Assert.DoesNotContain(Cms.LoadActivityDAOs(), a => a.Id == courseId);
        }

        [Fact]
        public void LicenceRow()
        {
            var productId = NewProductId();
            int id = Cms.CreateProductLicenseDAO(productId, "<license/>", 0, 100, 100);
            Assert.Equal(1, Cms.UpdateProductLicenseDAO(productId, "<license v='2'/>", 1, 100, 200, id));

            var licence = Assert.Single(Cms.FindProductLicenseDAOByProductId(productId));
            Assert.Equal((id, "<license v='2'/>", 1, 200L), (licence.Id, licence.License_info, licence.License_update, licence.Modified_ts));
            Assert.Contains(Cms.LoadProductLicenseDAOs(), l => l.Product_id == productId);
        }

        [Fact]
        public void SyncQueue()
        {
            var productId = NewProductId();
            var (_, brId, _) = InstallBook(productId);
            var markup = Markup(productId, brId, 3);
            // Generated guids hold the second they were made in; this one must not meet another test's.
            markup.Entity_guid = Guid.NewGuid().ToString();
            Cds.InsertBookmarkIntoDataBase(new BookmarkDAO { Name = "p3" }, markup);
            var todo = TodoClientStore.Instance;
            todo.CreateSyncUgcToCloudDAO(markup.Entity_guid, "{}", "bookmark", productId, (int)Enumerations.UGCToCloudSyncStatus.READY);

            Assert.True(Cds.CheckIfSyncIsNeededForBook(productId));
            Assert.Equal(markup.Entity_guid, Assert.Single(Cds.GetSyncableObjectForBook(todo.GetDataStore(), productId, "bookmark")).Entity_guid);
            Assert.Equal(1, Cds.SetSyncableObjectVersionForGuid(5, markup.Entity_guid, (int)Enumerations.UgcType.Bookmark));
            Assert.Equal(5, Cds.LoadContentMarkupDAOByGuid(markup.Entity_guid).Version);

            Assert.Equal(1, Cds.SetSyncableObjectsStatusForGuid(todo.GetDataStore(), new List<string> { markup.Entity_guid }));
            Assert.False(Cds.CheckIfSyncIsNeededForBook(productId));
            Assert.Equal(0, Cds.DeleteInitiatedSyncUgcToCloud(todo.GetDataStore(), markup.Entity_guid));

            todo.CreateSyncUgcFromCloudDAO("cloud-1-" + productId, "{}", "highlight", productId, 0);
            Assert.Equal(1, todo.UpdateSyncUgcFromCloudDAOByEntityId("cloud-1-" + productId, 1));
        }

        [Fact]
        public void JournalImageOnAPage()
        {
            // AddImage takes a WPF Size, so the test writes the same two rows it writes.
            var journal = JournalStore.Instance;
            var productId = NewProductId();
            int imageType = journal.LoadUgcTypeDAOs().First(t => t.Ugc_type_name == "image").Ugc_type_value;
            journal.CreateJournalAssetMarkupDAO(productId, 1, 1, 1, "note-guid", 1, 0, 3, 3500, 10, 10);
            int markupId = journal.CreateJournalAssetMarkupDAO(productId, 1, imageType, 1, "img-guid", 1, 0, 4, 4500, 10, 10);
            int assetId = journal.CreateJournalAssetDAO(markupId, 0, 0, "img.png", "thumb.png", 640, 480, "", "uid-1", "", "image/png", 0, 10, 10);

            var image = Assert.Single(journal.GetImagesForPage(4, productId));
            Assert.Equal((markupId, assetId, "img.png", 640), (image.JournalAssetMarkupId, image.JournalAssetId, image.FilePath, image.Width));

            journal.RemoveImage(image.JournalAssetMarkupId, image.JournalAssetId);
            Assert.Empty(journal.GetImagesForPage(4, productId));
            Assert.DoesNotContain(journal.LoadJournalAssetDAOs(), a => a.Id == assetId);
        }

        [Fact]
        public void SmartlinkIsStoredWithItsPropertiesOrNotAtAll()
        {
            var productId = NewProductId();
            var term = new AnchorTermDAO { EntityGuid = "link-" + productId, TermName = "cell", ProductId = productId, Status = 1, Version = 4, UserId = User, CreatedTs = 1, ModifiedTs = 1 };
            var media = new MediaLinkDAO { AssetType = "web", Target = "http://127.0.0.1/cell", Title = "Cell" };
            var properties = new List<MediaLinkPropertiesDAO> { new MediaLinkPropertiesDAO { Name = "title", Value = "Cells" } };
            Assert.True(Cds.InsertSmartlinkIntoDB(term, media, properties, new List<AnchorPosPageDAO> { new AnchorPosPageDAO { PageNumber = 2 } }));

            var stored = Cds.LoadAnchorTermDAOByGuid(null, term.EntityGuid);
            Assert.Equal(4, stored.Version);
            var link = Assert.Single(Cds.GetMediaLinksForTermId(stored.Id));
            Assert.Equal("Cells", Assert.Single(Cds.GetMediaLinkPropertiesForMediaLinkId(link.Id)).Value);
            Assert.Equal(2, Assert.Single(Cds.GetAnchorPosPageDAOsForTermId(stored.Id)).PageNumber);

            var pageless = new AnchorTermDAO { EntityGuid = "pageless-" + productId, TermName = "x", ProductId = productId, Status = 1 };
            Assert.False(Cds.InsertSmartlinkIntoDB(pageless, new MediaLinkDAO { AssetType = "web" }, properties, new List<AnchorPosPageDAO>()));
            Assert.Null(Cds.LoadAnchorTermDAOByGuid(null, pageless.EntityGuid));
        }

        [Fact]
        public void PubSubUserIsUpdatedInItsOwnRow()
        {
            var productId = NewProductId();
            dynamic user = new ExpandoObject();
            user.productId = productId;
            user.label = "Ann";
            user.email = "ann@example.org";
            user.productVersion = 1;
            int kUserId = Cds.UpdateUsersFromPubSubSync(4242, user);
            user.label = "Annie";

            Assert.Equal(kUserId, (int)Cds.UpdateUsersFromPubSubSync(4242, user));
            var row = Assert.Single(Cds.GetUsersForProductId(null, productId));
            Assert.Equal((kUserId, 4242, "Annie"), (row.Id, row.UserId, row.Label));
        }

        [Fact]
        public void BookCleanupRemovesTheBooksRowsOnly()
        {
            var productId = NewProductId();
            var (cmId, brId, _) = InstallBook(productId);
            var (_, otherId, _) = InstallBook(NewProductId());
            Cms.CreateProductLicenseDAO(productId, "<license/>", 0, 1, 1);
            Cms.CreateAppContentAvDAO("NowReadingBookID", cmId.ToString(), cmId);
            Brs.CreateAppContentDAO(brId, 1);
            Cds.SetBookAttribute("CurrentLeftPageNo", "2", brId);
            Cds.SetBookAttribute("CurrentLeftPageNo", "3", otherId);
            Cds.InsertBookmarkIntoDataBase(new BookmarkDAO { Name = "p2" }, Markup(productId, brId, 2));
            int glossaryId = Brs.CreateGlossaryDAO("cell", 1, 1, productId, 1, 0, 0, null);
            Brs.CreateGlossaryPageDAO(glossaryId, 2);
            Brs.CreateGlossaryPropertyDAO(glossaryId, 2, 1, 0);

            Assert.True(Cds.CleanupBookInContentManager(productId, Cms.GetContentDAO(productId)));
            Assert.True(Cds.CleanupBookInBookReader(productId, Cds.GetContentById(Brs.ContentTable, productId).Single()));

            Assert.Equal(0, Cms.GetContentDAO(productId).Id);
            Assert.Empty(Cms.FindProductLicenseDAOByProductId(productId));
            Assert.Equal("", Cms.GetBookAttribute("NowReadingBookID", cmId));
            Assert.Empty(Cds.GetContentById(Brs.ContentTable, productId));
            Assert.Equal(0, Cds.GetNumberOfPages(brId));
            Assert.Equal("", Brs.GetBookAttribute("CurrentLeftPageNo", brId));
            Assert.Empty(Brs.SelectContentMarkupIdsByProductId((int)ContentMarkupType.Bookmark, productId, User));
            Assert.Empty(Brs.LoadGlossaryPropertyDAOsforTermIdAndChapterStartPage(glossaryId, 2));
            Assert.Equal(0, Cds.GetNumberOfFlashcards(productId, 1, 3));

            Assert.Equal(3, Cds.GetNumberOfPages(otherId));
            Assert.Equal("3", Brs.GetBookAttribute("CurrentLeftPageNo", otherId));
        }
    }
}

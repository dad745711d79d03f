using System.Dynamic;
using Evvezo.DataAccess;
using Evvezo.DataAccess.BookReader;
using Evvezo.Storage.DataAccess.DataStore;
using Misc;
using Xunit;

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

        // Generated guids hold the second they were made in; a linked note's must not meet another test's.
        private static ContentMarkupDAO Markup(string productId, int contentId, int page) =>
            new ContentMarkupDAO { Content_id = contentId, Absolute_page_number = page, Status = 1, Product_id = productId, UserId = User, Entity_guid = Guid.NewGuid().ToString() };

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
        public void HighlightAndStickyNoteLinkedToIt()
        {
            var productId = NewProductId();
            var (_, brId, _) = InstallBook(productId);

            var highlightMarkup = Markup(productId, brId, 2);
            int highlightMarkupId = Cds.InsertHighlightIntoDataBase(new HighlightDAO { Type = 3, Text = "mitosis", Start_position = "a", End_position = "b" }, highlightMarkup);
            var highlight = Cds.LoadHighlightDAOByMarkupID(null, highlightMarkupId);
            Assert.Equal("mitosis", highlight.Text);
            Assert.Equal(highlightMarkup.Entity_guid, Cds.GetContentMarkupGuidByHighlightId(highlight.Id));

            var stickyMarkup = Markup(productId, brId, 2);
            int stickyMarkupId = Cds.InsertStickyIntoDataBase(new StickyNoteDAO { Text = "remember", Left_position = "10", Top_position = "20", Width = 100, Height = 50, Note_type = "1" },
                stickyMarkup, highlightMarkup.Entity_guid);
            Assert.True(stickyMarkupId > 0);
            var sticky = Assert.Single(Cds.GetStickiesOnPage(productId, 2, User));
            Assert.Equal("remember", sticky.TextBoxText);
            Assert.Equal(3, sticky.HighlightType);
            Assert.Equal(highlight.Id, sticky.Highlight_id);
            Assert.Equal("10", Cds.LoadStickyDAOByMarkupID(null, stickyMarkupId).Left_position);

            // A second note on the same highlight: the journal pairs each note with its own text.
            var secondMarkup = Markup(productId, brId, 2);
            Cds.InsertStickyIntoDataBase(new StickyNoteDAO { Text = "review", Left_position = "10", Top_position = "80", Width = 100, Height = 50, Note_type = "1" },
                secondMarkup, highlightMarkup.Entity_guid);
            var pairs = new JournalDataStore().GetHighlightsWithStickyNotes(productId, User, 2).Select(h => (h.StickyNoteGUID, h.StickyNoteText));
            Assert.Equal(new[] { (stickyMarkup.Entity_guid, "remember"), (secondMarkup.Entity_guid, "review") }, pairs.OrderBy(p => p.StickyNoteText));
        }

        [Fact]
        public void ABookIsFiledUnderItsPublishersTermAndCourseUntilTheCourseIsDeleted()
        {
            // The store calls of the library's view model, AppDataViewModel (its fields are WPF types):
            // CreateTermAndCourseForNewBook with AddTerm, AddCourseOnHubPageAtDefaultLocation and AddBookToCourse.
            var productId = NewProductId();
            int bookId = Cms.CreateContentDAO("Biology", 1, "PDF", "downloaded", "", "", productId, 100, 100, "book", productId);
            Cms.CreateAppContentAvDAO("publisherTerm", "Fall", bookId);
            Cms.CreateAppContentAvDAO("publisherCourse", "Biology 101", bookId);
            var book = Cms.GetContentDAO(productId);
            int termId = Cms.CreateTermDAO(Cms.GetBookAttribute("publisherTerm", book.Id), "active", 0, 0, 1);
            int courseId = Cms.CreateActivityDAO(Cms.GetBookAttribute("publisherCourse", book.Id), "#84ba67", 10, 10, 1, 1, 4);
            Cms.CreateTermActivityDAO(courseId, termId);
            Cms.CreateActivityContentDAO(courseId, book.Id);

            // LoadTerms: a term's courses through term_activity, a course's books through activity_content.
            Func<IEnumerable<string>> shelf = () =>
                from term in Cms.LoadTermDAOs()
                join termCourse in Cms.LoadTermActivityDAOs() on term.Id equals termCourse.Term_id
                join course in Cms.LoadActivityDAOs() on termCourse.Activity_id equals course.Id
                join courseBook in Cms.LoadActivityContentDAOs() on course.Id equals courseBook.Activity_id
                where courseBook.Content_id == book.Id
                select term.Term_name + "/" + course.Activity_name;
            Assert.Equal(new[] { "Fall/Biology 101" }, shelf());

            // DeleteCourse: the term stays, without the course and its book.
            Cms.DeleteActivityContentDAOByActivityId(courseId);
            Cms.DeleteTermActivityDAOByActivityId(courseId);
            Cms.DeleteActivityDAO(courseId);
            Assert.Empty(shelf());
            Assert.Contains(Cms.LoadTermDAOs(), t => t.Id == termId);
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
    }
}

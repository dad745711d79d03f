using System.Text;
using Evvezo.ContentDelivery.Registration;
using Evvezo.ContentDelivery.ToDo;
using Evvezo.DataAccess;
using Evvezo.DataAccess.BookReader;
using EvvezoServer;
using Misc;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Evvezo.Tests.ContentDelivery
{
    [Collection("server")]
    public class ToDoTests
    {
        internal static string Snapshot(string productId)
        {
            var page = new JObject { ["ax"] = 10, ["ay"] = 20, ["aw"] = 280, ["ah"] = 360 };
            foreach (var key in new[] { "cx", "cy", "cw", "ch", "mx", "my", "mw", "mh", "tx", "ty", "tw", "th" })
            {
                page[key] = 0;
            }
            JObject Section(string name, string label, int level, string type, string number, params JObject[] children) => new JObject
            {
                ["level"] = level, ["name"] = name, ["page_number"] = label, ["type_id"] = "1", ["type_name"] = type,
                ["type_number"] = number, ["type_short_name"] = type, ["children"] = new JArray(children)
            };
            return new JObject
            {
                ["title"] = "Cell Biology", ["publisher"] = "Evvezo Press", ["isbn"] = "9780000000017", ["created_date"] = 1700000000,
                ["pdf_file"] = new JObject
                {
                    ["id"] = productId, ["created_date"] = "1700000000", ["data_storage_reference_id"] = "cells.pdf",
                    ["pageLabels"] = new JArray("i", "1", "2", "3"), ["pdf_pages"] = new JArray(page, page, page, page)
                },
                ["toc"] = new JArray(Section("Preface", "i", 1, "Front", ""),
                                     Section("Chapter 1", "1", 1, "Ch", "1", Section("Cells", "2", 2, "Sec", "1.1")))
            }.ToString();
        }

        internal static string UpdateContent(string productId, string type, string fileName)
        {
            return new JObject
            {
                ["productId"] = productId, ["type"] = type, ["fileName"] = fileName, ["distribution"] = "stable", ["section"] = "main",
                ["token"] = "t1", ["packageInfo"] = "Evvezo Press", ["entitlementId"] = 42,
                ["bookData"] = new JObject { ["documentType"] = "textbook", ["course"] = "Biology 101" }
            }.ToString();
        }

        [Fact]
        public async Task ToDoLoopDownloadsInstallsAndAcknowledgesABook()
        {
            // Products starting "txt879" get no download-complete toast, a WPF window that can't open here.
            const string productId = "txt879000000001";
            var packages = ContentDeliveryTestSupport.NewFolder();
            ContentDeliveryTestSupport.WriteDeb(Path.Combine(packages, "cover.deb"),
                ("var/data/books/" + productId + "_snapshot.json", Encoding.UTF8.GetBytes(Snapshot(productId))),
                ("var/data/bookImages/" + productId + "_thumbnail_100.jpg", new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 }));
            ContentDeliveryTestSupport.WriteDeb(Path.Combine(packages, "content.deb"),
                ("var/data/books/" + productId + ".pdf", ContentDeliveryTestSupport.Pdf(4)),
                ("var/data/pageimages/" + productId + "/page1.jpg", new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 }));
            ContentDeliveryTestSupport.WriteDeb(Path.Combine(packages, "index", "index.deb"),
                ("var/data/books/indexes/_0.cfs", new byte[] { 1 }), ("var/data/books/indexes/segments.gen", new byte[] { 2 }),
                ("var/data/books/indexes/segments_3", new byte[] { 3 }));
            var enhancedContent = new JObject
            {
                ["content"] = new JArray(
                    new JObject { ["uuid"] = "g-1", ["linkType"] = "glossary", ["term"] = "Cell", ["definition"] = "The unit of life.", ["pageNo"] = "1", ["displayLocation"] = "1" },
                    new JObject { ["uuid"] = "w-1", ["linkType"] = "web", ["term"] = "Cell atlas", ["title"] = "Cell atlas", ["link"] = "http://127.0.0.1:18080/web/atlas", ["pageNo"] = "2", ["displayLocation"] = "1", ["permission"] = "1" })
            };
            ContentDeliveryTestSupport.WriteDeb(Path.Combine(packages, "ec", "ec.deb"),
                ("var/data/books/" + productId + "-enhancedcontent.json", Encoding.UTF8.GetBytes(enhancedContent.ToString())));

            using (var server = new StandInServer(packages))
            {
                server.Start();
                await ContentDeliveryTestSupport.OpenStores();
                var registration = await ContentDeliveryTestSupport.RegisterDevice();
                var actions = new[]
                {
                    server.QueueDeviceAction(DeviceUtils.DeviceId, "com.evvezo.UpdateContent", UpdateContent(productId, "meta", "cover.deb")),
                    server.QueueDeviceAction(DeviceUtils.DeviceId, "com.evvezo.UpdateContent", UpdateContent(productId, "content", "content.deb")),
                    server.QueueDeviceAction(DeviceUtils.DeviceId, "com.evvezo.BookIndex", new JObject { ["productId"] = productId, ["type"] = "BookIndex", ["downloadUrl"] = "/index/index.deb" }.ToString()),
                    server.QueueDeviceAction(DeviceUtils.DeviceId, "com.evvezo.EnhancedContent", new JObject { ["productId"] = productId, ["type"] = "EnhancedContent", ["downloadUrl"] = "/ec/ec.deb" }.ToString())
                };

                await ContentDeliveryTestSupport.RunToDoLoop(registration, id => Task.CompletedTask,
                    () => actions.All(id => server.GetActionStatus(id) != StandInServer.NOT_PROCESSED));

                Assert.All(actions, id => Assert.Equal(StandInServer.ACKNOWLEDGED, server.GetActionStatus(id)));
            }

            var bookFolder = await WindowsStorageWrapperFactory.GetWrapper().GetBookFolderNameAsync(productId);
            Assert.True(File.Exists(Path.Combine(bookFolder, productId + ".pdf")));
            Assert.True(File.Exists(Path.Combine(bookFolder, "thumbnails", productId + "_thumbnail_100.jpg")));
            Assert.True(File.Exists(Path.Combine(bookFolder, "thumb", "thumbnails", "page1.jpg")));
            Assert.True(File.Exists(Path.Combine(bookFolder, "indexes", "segments_3.txt")));
            Assert.True(File.Exists(Path.Combine(bookFolder, "enhancedContent", productId + "-enhancedcontent.json")));
            Assert.False(Directory.Exists(Path.Combine(await WindowsStorageWrapperFactory.GetWrapper().GetTempFolderNameAsync(string.Empty), "Evvezo Press")));

            var catalogue = ContentManagerStore.Instance.GetContentDAO(productId);
            Assert.Equal("Cell Biology", catalogue.Name);
            Assert.Equal(EnumStringValue.GetStringValue(BookState.BookInstalled), catalogue.Status);
            Assert.Equal("Evvezo Press", ContentManagerStore.Instance.GetBookAttribute("publisher", catalogue.Id));
            Assert.Equal("Biology 101", ContentManagerStore.Instance.GetBookAttribute("publisherCourse", catalogue.Id));
            Assert.Equal("42", new PreregistrationUtils().GetEntitlementId(productId));

            var contentId = BookReaderStore.Instance.SelectContentIdByProductId(productId);
            Assert.Equal(new[] { "Preface", "Chapter 1", "Cells" }, CustomDataStore.Instance.LoadContentSectionDAOsForContentId(contentId).Select(s => s.Name));
            Assert.Equal(new[] { "i", "1", "2", "3" }, CustomDataStore.Instance.GetContentPagesForBook(contentId).OrderBy(p => p.Absolute_page_number).Select(p => p.Page_label));
            var glossary = BookReaderStore.Instance.GlossaryTable.All("WHERE product_id=@0", "", 0, "*", productId).Select(x => new GlossaryDAO(x));
            Assert.Equal("Cell", Assert.Single(glossary).Term);
        }

        [Fact]
        public async Task BookCleanupRemovesTheBook()
        {
            const string productId = "cleanup-book-1";
            using (var server = new StandInServer())
            {
                server.Start();
                await ContentDeliveryTestSupport.OpenStores();
                var registration = await ContentDeliveryTestSupport.RegisterDevice();
                ContentManagerStore.Instance.CreateContentDAO("Old book", (int)ContentTypeEnum.Book, "PDF", "active", "", "", productId, 0, 0, "book", productId);
                BookReaderStore.Instance.CreateContentDAO("Old book", (int)ContentTypeEnum.Book, "PDF", "active", "", productId, 0, 0, "book", productId);
                var bookFolder = await WindowsStorageWrapperFactory.GetWrapper().GetBookFolderNameAsync(productId);
                File.WriteAllBytes(Path.Combine(bookFolder, productId + ".pdf"), ContentDeliveryTestSupport.Pdf(1));
                var closedBooks = new List<string>();
                var deletedBooks = new List<string>();
                ToDoManager.BookUpdated onBookUpdated = args =>
                {
                    if (args.NotificationType == NotificationType.BookDeleted)
                        deletedBooks.Add(args.ProductId);
                };
                ToDoManager.BookUpdatedEvent += onBookUpdated;
                try
                {
                    var action = server.QueueDeviceAction(DeviceUtils.DeviceId, "com.evvezo.BookCleanup",
                        new JObject { ["productId"] = productId, ["type"] = "content", ["deleteCache"] = "true" }.ToString());

                    await ContentDeliveryTestSupport.RunToDoLoop(registration, id => { closedBooks.Add(id); return Task.CompletedTask; },
                        () => server.GetActionStatus(action) != StandInServer.NOT_PROCESSED);

                    Assert.Equal(StandInServer.ACKNOWLEDGED, server.GetActionStatus(action));
                }
                finally
                {
                    ToDoManager.BookUpdatedEvent -= onBookUpdated;
                }
                Assert.Equal(new[] { productId }, closedBooks);
                Assert.Equal(new[] { productId }, deletedBooks);
            }
            Assert.Equal(0, BookReaderStore.Instance.SelectContentIdByProductId(productId));
            Assert.Empty(CustomDataStore.Instance.GetContentById(ContentManagerStore.Instance.ContentTable, productId));
            Assert.False(Directory.Exists(Path.Combine((await WorkingFolders.Instance.BooksFolder()).FullName, productId)));
        }

        [Fact]
        public async Task MissingPackageFailsTheActionAndAcknowledgesIt()
        {
            using (var server = new StandInServer(ContentDeliveryTestSupport.NewFolder()))
            {
                server.Start();
                await ContentDeliveryTestSupport.OpenStores();
                var registration = await ContentDeliveryTestSupport.RegisterDevice();
                var action = server.QueueDeviceAction(DeviceUtils.DeviceId, "com.evvezo.BookIndex",
                    new JObject { ["productId"] = "missing-book-1", ["type"] = "BookIndex", ["downloadUrl"] = "/index/none.deb" }.ToString());

                await ContentDeliveryTestSupport.RunToDoLoop(registration, id => Task.CompletedTask,
                    () => server.GetActionStatus(action) != StandInServer.NOT_PROCESSED);

                Assert.Equal(StandInServer.FAILED_AND_ACKNOWLEDGED, server.GetActionStatus(action));
            }
        }

        [Fact]
        public async Task TapToDownloadIsUploadedAndConfirmed()
        {
            const string productId = "tapped-book-1";
            using (var server = new StandInServer())
            {
                server.Start();
                await ContentDeliveryTestSupport.OpenStores();
                var registration = await ContentDeliveryTestSupport.RegisterDevice();
                CommonSettings.Instance.SetAppDataSettingsValue("FirstTappedBook", string.Empty);
                // ToDoManager.TapToDownloadBook takes a BookModel (WPF-bound): these are its two steps.
                var tap = new DeviceActionFactory(new PreregistrationUtils()).BuildTapToDownloadAction(productId);
                var repository = typeof(ToDoManager).Assembly.GetType("Evvezo.ContentDelivery.ToDo.DeviceActionRepository");
                Assert.True((bool)repository.GetMethod("PersistAction").Invoke(Activator.CreateInstance(repository), new object[] { tap }));

                Func<ServerAction> uploaded = () => server.GetActions(DeviceUtils.DeviceId)
                    .SingleOrDefault(a => a.Service == "com.evvezo.cloud.ContentDownload" && a.PayloadJson.Contains(productId));
                await ContentDeliveryTestSupport.RunToDoLoop(registration, id => Task.CompletedTask, () => uploaded()?.Confirmed == true);

                Assert.Equal(StandInServer.ClientType, uploaded().ActionType);
                Assert.Equal(StandInServer.PROCESSED, uploaded().Status);
                Assert.Equal("tap", (string)JObject.Parse(uploaded().PayloadJson)["operation"]);
                Assert.Equal(productId, CommonSettings.Instance.GetAppDataSettingsValue("FirstTappedBook").ToString());
                var stored = TodoClientStore.Instance.LoadDeviceActionDAOs((int)Enumerations.StatusEnum.PROCESSED, DeviceUtils.DeviceId);
                Assert.Contains(stored, row => row.Action_id == uploaded().Id && row.Is_sent == 1);
            }
        }

        [Fact]
        public async Task TapRefusedWithoutLicencesTellsTheLibrary()
        {
            const string productId = "no-licence-book-1";
            using (var server = new StandInServer())
            {
                server.Start();
                server.ClientActionErrorCode = "412";
                await ContentDeliveryTestSupport.OpenStores();
                var registration = await ContentDeliveryTestSupport.RegisterDevice();
                var notices = new System.Collections.Concurrent.ConcurrentQueue<BookNotificationArgs>();
                ToDoManager.BookUpdated onBookUpdated = notices.Enqueue;
                ToDoManager.BookUpdatedEvent += onBookUpdated;
                try
                {
                    var tap = new DeviceActionFactory(new PreregistrationUtils()).BuildTapToDownloadAction(productId);
                    var repository = typeof(ToDoManager).Assembly.GetType("Evvezo.ContentDelivery.ToDo.DeviceActionRepository");
                    repository.GetMethod("PersistAction").Invoke(Activator.CreateInstance(repository), new object[] { tap });

                    await ContentDeliveryTestSupport.RunToDoLoop(registration, id => Task.CompletedTask,
                        () => notices.Any(n => n.ProductId == productId));
                }
                finally
                {
                    ToDoManager.BookUpdatedEvent -= onBookUpdated;
                }
                Assert.Equal(NotificationType.NoMoreLincencesAvailable, notices.Single(n => n.ProductId == productId).NotificationType);
            }
        }
    }
}

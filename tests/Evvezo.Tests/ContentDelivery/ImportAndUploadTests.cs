using System.Text;
using AppResources;
using ContentDelivery.DeviceIngestion;
using Evvezo.ContentDelivery.ToDo;
using Evvezo.DataAccess;
using EvvezoServer;
using Misc;
using Xunit;

namespace Evvezo.Tests.ContentDelivery
{
    [Collection("server")]
    public class ImportAndUploadTests
    {
        [Fact]
        public async Task UserPdfIsImportedIntoTheLibrary()
        {
            await ContentDeliveryTestSupport.OpenStores();
            var source = Path.Combine(ContentDeliveryTestSupport.NewFolder(), "Lecture notes.pdf");
            File.WriteAllBytes(source, ContentDeliveryTestSupport.Pdf(3));
            IFileImporter importer = new StorageFileImporter(source, "Lecture notes");

            await importer.GenerateImportData();
            var metaData = await importer.IngestUserPdfMetaData();
            var content = await importer.IngestUserPdfContentData();

            var productId = metaData.ProductId;
            Assert.Equal(EnumStringValue.GetStringValue(BookState.Fetched), metaData.State);
            Assert.Equal(EnumStringValue.GetStringValue(BookState.FullContent), content.State);
            var bookFile = Path.Combine(await WindowsStorageWrapperFactory.GetWrapper().GetBookFolderNameAsync(productId), productId + ".pdf");
            Assert.Equal(File.ReadAllBytes(source), File.ReadAllBytes(bookFile));
            Assert.Equal(bookFile, await WindowsStorageWrapperFactory.GetWrapper().GetAppDataPath() + content.BookPath);
            Assert.True(File.Exists(Path.Combine(Path.GetDirectoryName(bookFile), "thumbnails", productId + "_thumbnail_100.jpg")));

            var catalogue = ContentManagerStore.Instance.GetContentDAO(productId);
            Assert.Equal("Lecture notes", catalogue.Name);
            Assert.Equal(Enumerations.BookKindDescription[BookKind.UserBook], catalogue.Kind);
            Assert.Equal(EnumStringValue.GetStringValue(BookState.BookInstalled), catalogue.Status);
            var contentId = BookReaderStore.Instance.SelectContentIdByProductId(productId);
            Assert.Equal("Lecture notes", Assert.Single(CustomDataStore.Instance.LoadContentSectionDAOsForContentId(contentId)).Name);
            Assert.Equal(new[] { "1", "2", "3" }, CustomDataStore.Instance.GetContentPagesForBook(contentId).OrderBy(p => p.Absolute_page_number).Select(p => p.Page_label));
        }

        [Fact]
        public async Task SendFileToCloudUploadsTheFile()
        {
            using (var server = new StandInServer())
            {
                server.Start();
                server.AddCredentials("log-cd", "log-pw");
                var url = AppResourceManager.Instance.LogURL + AppResourceManager.LOG_PUT_ENDPOINT;

                Assert.True(await ToDoManager.SendFileToCloud(url, "cd-test.log", new StreamContent(new MemoryStream(Encoding.UTF8.GetBytes("log line"))), "device-cd", "log-cd", "log-pw"));
                Assert.False(await ToDoManager.SendFileToCloud(url, "cd-other.log", new StreamContent(new MemoryStream(Encoding.UTF8.GetBytes("x"))), "device-cd", "log-cd", "wrong"));

                Assert.Equal("log line", File.ReadAllText(server.GetUploadedFilePath("device-cd", "cd-test.log")));
                Assert.Null(server.GetUploadedFilePath("device-cd", "cd-other.log"));
            }
        }
    }
}

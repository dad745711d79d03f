using System.Collections.Concurrent;
using System.Globalization;
using System.Text;
using Evvezo.ContentDelivery.Model;
using Evvezo.ContentDelivery.Ootbe;
using Evvezo.DataAccess;
using EvvezoServer;
using Misc;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Evvezo.Tests.ContentDelivery
{
    [Collection("server")]
    public class OutOfBoxTests
    {
        [Fact]
        public async Task OutOfBoxBooksAreInstalledOnceAndReported()
        {
            const string productId = "txt879000000002";
            var packages = ContentDeliveryTestSupport.NewFolder();
            ContentDeliveryTestSupport.WriteDeb(Path.Combine(packages, "sample-cover.deb"),
                ("var/data/books/" + productId + "_snapshot.json", Encoding.UTF8.GetBytes(ToDoTests.Snapshot(productId))),
                ("var/data/bookImages/" + productId + "_thumbnail_100.jpg", new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 }));
            Directory.CreateDirectory(Path.Combine(packages, "oobe"));
            File.WriteAllText(Path.Combine(packages, "oobe", "packages.json"), new JObject
            {
                ["packages"] = new JArray(new JObject
                {
                    ["productId"] = productId, ["type"] = "meta", ["fileName"] = "sample-cover.deb", ["package"] = "samples",
                    ["url"] = "http://127.0.0.1:18080/cds/sample-cover.deb", ["bookData"] = new JObject { ["documentType"] = "sample" }
                })
            }.ToString());

            using (var server = new StandInServer(packages))
            {
                server.Start();
                await ContentDeliveryTestSupport.OpenStores();
                WindowsStorageWrapperFactory.GetWrapper().SetOOBEDownloadComplete(false);
                var reported = new ConcurrentQueue<BookData>();
                var succeeded = 0;
                var ootbeManager = new OOTBEManager(CultureInfo.GetCultureInfo("en-US"));
                ootbeManager.AddBookDataToModel += reported.Enqueue;
                ootbeManager.OOTBEDownloadSucceeded += (sender, args) => succeeded++;

                await ootbeManager.GetOotbeBooks();
                await ootbeManager.GetOotbeBooks();

                Assert.Equal(2, succeeded);
                var installed = EnumStringValue.GetStringValue(BookState.BookDownloadComplete);
                Assert.Contains(reported, data => data.ProductId == productId && data.State == installed);
                Assert.Equal(installed, ContentManagerStore.Instance.GetContentDAO(productId).Status);
                Assert.Equal("sample", ContentManagerStore.Instance.GetBookAttribute("documentType", ContentManagerStore.Instance.GetContentDAO(productId).Id));
            }
        }

        [Fact]
        public async Task LaterStartPassesInstalledBooksOnAndReportsSuccess()
        {
            const string productId = "txt879000000003";
            var packages = ContentDeliveryTestSupport.NewFolder();
            ContentDeliveryTestSupport.WriteDeb(Path.Combine(packages, "later.deb"), ("var/data/books/" + productId + ".pdf", ContentDeliveryTestSupport.Pdf(1)));

            using (var server = new StandInServer(packages))
            {
                server.Start();
                await ContentDeliveryTestSupport.OpenStores();
                var registration = await ContentDeliveryTestSupport.RegisterDevice();
                WindowsStorageWrapperFactory.GetWrapper().SetOOBEDownloadComplete(true);
                var installed = EnumStringValue.GetStringValue(BookState.BookInstalled);
                var inLibrary = false;
                var backupsStarted = 0;
                var laterStart = new OOTBEManager(CultureInfo.GetCultureInfo("en-US"));
                laterStart.AddBookDataToModel += data => inLibrary |= data.ProductId == productId && data.State == installed;
                laterStart.OOTBEDownloadSucceeded += (sender, args) => backupsStarted++;

                await laterStart.GetOotbeBooks();
                Assert.Equal(1, backupsStarted);
                server.QueueDeviceAction(DeviceUtils.DeviceId, "com.evvezo.UpdateContent", ToDoTests.UpdateContent(productId, "content", "later.deb"));
                await ContentDeliveryTestSupport.RunToDoLoop(registration, id => Task.CompletedTask, () => inLibrary);
            }
        }
    }
}

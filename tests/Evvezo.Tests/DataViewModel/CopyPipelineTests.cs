using Evvezo.Content.ViewModel.CopyPaste;
using Evvezo.ContentDelivery.ToDo;
using Evvezo.DataAccess;
using Misc;
using NativeReader;
using Xunit;

namespace Evvezo.Tests.DataViewModel
{
    /// <summary>
    /// The copy pipeline as the program builds it (CopyControllerFactory), with the stand-in
    /// engine's licence answers, a clipboard that records and notices that are collected.
    /// </summary>
    [Collection("Databases")]
    public class CopyPipelineTests
    {
        private readonly List<string> _notices = new List<string>();
        private readonly List<string> _clipboard = new List<string>();

        private class Notices : INotificationService
        {
            public List<string> Shown;
            public Task Notify(string title, string message) { Shown.Add(title); return Task.CompletedTask; }
            public Task Notify(string title, string message, CancellationToken cancellationToken) => Notify(title, message);
        }

        private class Online : INetworkConnectionHelper
        {
            public bool InternetConnectionIsOn => true;
            public event Action<bool> InternetConnectionStatusChanged = delegate { };
        }

        private class RecordingClipboard : IClipboard
        {
            public List<string> Pushed;
            public Task Push<T>(ICopyContent<T> content) { Pushed.Add(content.Content as string); return Task.CompletedTask; }
        }

        private async Task<ICopyActionResult<string>> Copy(string productId, bool isOobe, string text)
        {
            var controller = CopyControllerFactory.Create(new Notices { Shown = _notices }, new Online(), new RecordingClipboard { Pushed = _clipboard });
            ICopyActionResult<string> result = null;
            await controller.TryCopy(CopyContent.From(productId, "Biology", "9780000000001", isOobe, "7", text), r => result = r);
            return result;
        }

        private static bool CopyActionQueued(string productId) =>
            TodoClientStore.Instance.LoadDeviceActionDAOs(((int)DeviceAction.ServiceTypeEnum.COPY_PASTE).ToString(), 0, DeviceUtils.DeviceId)
                .Any(a => a.Payload.Contains(productId));

        [Fact]
        public async Task ACopyFromALicensedBookIsRefusedAndNothingIsRecorded()
        {
            var productId = "copy-" + Guid.NewGuid().ToString("N");
            ProductLicenseManager.Instance().addLicense(new ProductLicense { productId = productId, licenseInfo = "licence" });

            var result = await Copy(productId, false, "Mitochondria are organelles");

            Assert.Equal(CopyResult.FailedWithoutReentrace, result.Result);
            Assert.Equal("Mitochondria are organelles", result.Content.Content);
            Assert.Empty(_clipboard);
            Assert.Single(_notices);
            Assert.Equal("", CommonSettings.Instance.GetAppDataSettingsValue("Product" + productId + "CopyPasteCharactersUsed"));
            Assert.Equal("", CommonSettings.Instance.GetAppDataSettingsValue("ApplicationSettingsCopyActionsCount_" + productId, true));
            Assert.False(CopyActionQueued(productId));
        }

        [Fact]
        public async Task TheSampleBookSkipsTheChecksAndOnlyItsFirstCopyIsAnnounced()
        {
            var productId = "txt879" + Guid.NewGuid().ToString("N");

            try
            {
                var first = await Copy(productId, true, "Cells");
                var second = await Copy(productId, true, "Atoms");

                Assert.Equal(CopyResult.Successful, first.Result);
                Assert.Equal(CopyResult.Successful, second.Result);
                Assert.Contains("Cells", _clipboard[0]);
                Assert.Contains("Biology", _clipboard[0]);
                Assert.Single(_notices, AppResources.AppResourceManager.Instance.GetLocalizedString("CopyPaste_FirstMessageNotificationTitle"));
                Assert.Equal((_clipboard[0].Length + _clipboard[1].Length).ToString(),
                    CommonSettings.Instance.GetAppDataSettingsValue("Product" + productId + "CopyPasteCharactersUsed").ToString());
                // The operation is queued for the to-do loop in the background.
                Assert.True(SpinWait.SpinUntil(() => CopyActionQueued(productId), TimeSpan.FromSeconds(10)));
            }
            finally
            {
                // The to-do loop of other tests would otherwise upload it.
                TodoClientStore.Instance.DeviceActionTable.Delete(where: "payload LIKE @0", args: "%" + productId + "%");
            }
        }

        [Fact]
        public async Task TheOfflineQuotaIsFivePercentOfThePublishersAllowance()
        {
            int pending = 9;
            var limits = new CopyLimitsManager(CommonSettings.Instance, new CopyOperationsRepository((p, c) => { }, p => pending));
            // 20% of 1000 characters may be copied; 5% of those 200 is 10.
            var drm = new DrmAttributes { totalCharacters = 1000, drmCopyPaste = 20 };

            Assert.False(await limits.IsOfflineCopyQuotaReached("offline-book", drm));
            pending = 10;
            Assert.True(await limits.IsOfflineCopyQuotaReached("offline-book", drm));
        }
    }
}

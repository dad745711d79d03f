using Evvezo.TextBooks;
using Evvezo.TextBooks.Update;
using Evvezo.Tests.ContentDelivery;
using EvvezoServer;
using Xunit;

namespace Evvezo.Tests.Program
{
    [Collection("server")]
    public class UpdateCheckTests
    {
        [Fact]
        public async Task TheUpdateCheckReadsTheRemoteVersionAndFeatureFlags()
        {
            using (var server = new StandInServer())
            {
                server.RemoteAppVersion = "1001";
                server.Features["shopButton"] = "false";
                server.Start();
                var registration = await ContentDeliveryTestSupport.RegisterDevice();

                var remote = RemoteAppVersion.Parse(await registration.FetchRemoteAppVersion());
                var features = new FeaturesContainerBuilder().Build(remote.Features);

                Assert.Equal(1001, remote.AppVersionNumber);
                Assert.EndsWith(".zip", remote.UpgradeURL);
                Assert.False(features.IsShopFeatureEnabled);
                Assert.True(features.IsEvvezoMeFeatureEnabled);
                Assert.True(features.IsSignInFeatureEnabled);
            }
        }

        [Fact]
        public void FeatureFlagsAreReadWhenNoUpgradeUrlIsSent()
        {
            var remote = RemoteAppVersion.Parse("{\"appVersion\":\"7\",\"features\":{\"shopButton\":\"true\"}}");

            Assert.Equal(7, remote.AppVersionNumber);
            Assert.Null(remote.UpgradeURL);
            Assert.True(new FeaturesContainerBuilder().Build(remote.Features).IsShopFeatureEnabled);
        }
    }
}

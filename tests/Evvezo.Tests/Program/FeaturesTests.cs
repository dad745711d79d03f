using Evvezo.TextBooks;
using Xunit;

namespace Evvezo.Tests.Program
{
    public class FeaturesTests
    {
        [Fact]
        public void FeatureFlagsKeepTheirDefaultsAndTakeTheServersValues()
        {
            var features = new FeaturesContainerBuilder().Build();

            Assert.False(features.IsShopFeatureEnabled);
            Assert.False(features.IsEvvezoMeFeatureEnabled);
            Assert.True(features.IsSignInFeatureEnabled);
            Assert.False(features.IsGalleryViewFeatureEnabled);

            features.Add(new Dictionary<string, string> { { "shopButton", "True" }, { "EvvezoMe", "True" }, { "signInButton", "false" } });

            Assert.True(features.IsShopFeatureEnabled);
            Assert.False(features.IsEvvezoMeFeatureEnabled);
            Assert.False(features.IsSignInFeatureEnabled);

            features.Add(new Dictionary<string, string> { { "EvvezoMe", "true" }, { "signInButton", "TRUE" } });

            Assert.True(features.IsEvvezoMeFeatureEnabled);
            Assert.True(features.IsSignInFeatureEnabled);
            Assert.False(features.IsGalleryViewFeatureEnabled);
        }
    }
}

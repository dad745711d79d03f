using AppResources;
using Xunit;

namespace Evvezo.Tests
{
    public class AppResourcesTests
    {
        [Fact]
        public void ResourceManagerGivesSettingsEndpointFormatsAndLocalizedStrings()
        {
            var resources = AppResourceManager.Instance;
            Assert.StartsWith("http://127.0.0.1:", resources.ToDoBaseURL);
            Assert.Equal("Basic", resources.RemoteAuthenticationType);

            var url = string.Format(resources.ToDoManagerServiceURLFormat, resources.ToDoBaseURL,
                resources.ToDoManagerService, resources.ToDoManagerServiceEndPoint, "token");
            Assert.True(Uri.IsWellFormedUriString(url, UriKind.Absolute));
            Assert.EndsWith("/todo-manager/api/devices?request_token=token", url);

            Assert.False(string.IsNullOrEmpty(resources.LicenseFailTitle));
            Assert.Equal(AppResources.Localized.Strings.Evsanor_Title, resources.Evsanor_Title);
            Assert.Null(resources.GetLocalizedString("NoSuchKey"));
        }
    }
}

using global::DataViewModel;
using global::DataViewModel.Enum;
using Xunit;

namespace Evvezo.Tests.DataViewModel
{
    public class WebViewerViewModelTests
    {
        [Fact]
        public void SaveAndDeleteReachTheOpenerAndOnlyWhereTheFeatureIsOn()
        {
            var smartLink = new WebViewerViewModel(WebViewerFeature.BookReader, "http://127.0.0.1:18080/web/cells", "Biology");
            var invoked = new List<WebViewerState>();
            smartLink.FeatureInvoked += (viewModel, state) => invoked.Add(state);
            smartLink.UriTitle = "Cells";

            Assert.True(smartLink.SaveCommand.CanExecute(null));
            smartLink.SaveCommand.Execute(null);
            smartLink.DeleteCommand.Execute(null);

            Assert.Equal(new[] { WebViewerFeature.Save, WebViewerFeature.Delete }, invoked.Select(s => s.InvokedFeature));
            Assert.All(invoked, s => Assert.Equal(("http://127.0.0.1:18080/web/cells", "Cells"), (s.Uri, s.Title)));

            // A page opened for plain browsing offers neither; a predicate can also refuse.
            Assert.False(new WebViewerViewModel(WebViewerFeature.GenericUrl, "http://127.0.0.1:18080/web").SaveCommand.CanExecute(null));
            smartLink.CanExecuteDeleteCommandPredicate = viewModel => false;
            Assert.False(smartLink.DeleteCommand.CanExecute(null));
        }
    }
}

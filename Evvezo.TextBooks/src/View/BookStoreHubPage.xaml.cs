/*
 * Opens book store product pages from the hub. Clicking an item button appends the button's
 * escaped Tag to the store's product-page base URL, clears the browser cache for that URL and
 * shows it in the web viewer page.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Evvezo.TextBooks.Helpers;
using DataViewModel;
using Evvezo.TextBooks.WebViewer;
using DataViewModel.Enum;
using AppResources;


namespace Evvezo.TextBooks.View
{
    public sealed partial class BookStoreHubPage : Page
    {
        public BookStoreHubPage()
        {
            this.InitializeComponent();
        }

        private void GridView_ItemClick_1(object sender, RoutedEventArgs e)
        {
            // Marked handled before the checks, so the click stops bubbling even when nothing is
            // opened.
            e.Handled = true;
            Button b = sender as Button;
            // Only a Button with a Tag yields a URL; any other sender or a missing Tag ends here.
            if (b?.Tag == null)
            {
                return;
            }
            // The variable holds the full URL, not the tag alone: a Tag of "12 3" is appended as
            // "12%203".
            string isbn = AppResourceManager.Instance.BookStorePDPURL + Uri.EscapeDataString(b.Tag.ToString());
            WebViewerViewModel vm = new WebViewerViewModel(WebViewerFeature.BookStore, isbn);
            // Clearing the cache for this exact URL before navigating makes the viewer fetch the
            // page again.
            Common.Utils.RemoveBrowserCache(isbn);
            WebViewerPage.NavigateTo(vm);
        }

        private void itemGridScrollViewer_ManipulationStarted(object sender,
          System.Windows.Input.ManipulationStartedEventArgs e)
        {
        }

        private void itemGridScrollViewer_ManipulationCompleted(object sender,
          System.Windows.Input.ManipulationCompletedEventArgs e)
        {
        }
    }
}

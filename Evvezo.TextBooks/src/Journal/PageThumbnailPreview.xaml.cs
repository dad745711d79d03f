/*
 * Shows a read-only preview of one journal page as a large thumbnail image loaded from the app
 * data folder. The image path is built from the page's index and a thumbnail folder held by the
 * shared journal view model, and clicking the back area returns to the previous page in the
 * navigation history.
 */
namespace Evvezo.TextBooks.Journal
{
    using DataViewModel;
    using DataViewModel.Model;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media.Imaging;
    using Misc;

    /// <summary>
    /// Interaction logic for PageThumbnailPreview.xaml
    /// </summary>
    public sealed partial class PageThumbnailPreview : Page
    {
        ThumbnailImagePreviewViewModel thumbnailImagePreviewViewModel;
        public PageThumbnailPreview(ContentBlock thumbnailContent)
        {
            this.InitializeComponent();
            // The image and title bind against the same shared preview view model rather than a
            // per-page instance.
            thumbnailImagePreviewViewModel = ThumbnailImagePreviewViewModel.SharedVM();
            imgPagePreview.DataContext = thumbnailImagePreviewViewModel;
            pageTitle.DataContext = thumbnailImagePreviewViewModel;
            var vm = OldJournalPageViewModel.SharedVM();
            // The title is set directly to the page label with a suffix, marking the page as
            // preview only.
            pageTitle.Text = thumbnailContent.PageLabel + " (Preview Only)"; 
            // For example, a PageIndex of 12 gives "<app data path><ThumbnailPath>\12large.png";
            // the folder must be set on the shared view model before this page is built.
            var thumbnailPath = WindowsStorageWrapperFactory.GetWrapper().GetAppDataPath().Result + vm.UnhidePopupObj.ThumbnailPath + "\\" + thumbnailContent.PageIndex + "large.png";
            // UriKind.Absolute requires the joined path to be rooted, so the app data path must
            // start with a drive or share.
            Uri uri = new Uri(thumbnailPath, UriKind.Absolute);
            imgPagePreview.Source = new BitmapImage(uri);
        }

        private void GoBack(object sender, MouseButtonEventArgs e)
        {
            var parent = NavigationService;
            // Navigates back only when there is history, so the click does nothing on a first
            // page.
            if (parent.CanGoBack)
                parent.GoBack();
        }
    }
}

/*
 * Binds the image preview page to the view model returned by
 * ThumbnailImagePreviewViewModel.SharedVM() and goes back on a mouse button event.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DataViewModel;

namespace Evvezo.TextBooks.Journal
{
    /// <summary>
    /// Interaction logic for ImagePreview.xaml
    /// </summary>
    public partial class ImagePreview : Page
    {
         ThumbnailImagePreviewViewModel thumbnailImagePreviewViewModel;
         
        public ImagePreview()
        {
            this.InitializeComponent();
            thumbnailImagePreviewViewModel = ThumbnailImagePreviewViewModel.SharedVM();
            this.DataContext = thumbnailImagePreviewViewModel;
        }

        private void GoBack(object sender, MouseButtonEventArgs e)
        {
            // GoBack throws when there is no back entry, so this check makes the handler do
            // nothing there.
            if(NavigationService.CanGoBack) 
            {
                NavigationService.GoBack();
            }
            
        }
    }
}

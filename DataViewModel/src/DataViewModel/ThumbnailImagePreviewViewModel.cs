using DataViewModel.Model;

namespace DataViewModel
{
    /// <summary>
    /// The image, video or page preview the journal's preview pages show; one instance is shared
    /// by them all.
    /// </summary>
    public class ThumbnailImagePreviewViewModel : ThumbnailImagePreview
    {
        private static readonly ThumbnailImagePreviewViewModel _sharedVM = new ThumbnailImagePreviewViewModel();

        public static ThumbnailImagePreviewViewModel SharedVM()
        {
            return _sharedVM;
        }
    }
}

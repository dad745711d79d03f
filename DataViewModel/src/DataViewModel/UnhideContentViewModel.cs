using DataViewModel.Model;

namespace DataViewModel
{
    /// <summary>
    /// The hidden-content block the journal's unhide list shows; one instance is shared by the
    /// list, and each of its buttons carries its own block.
    /// </summary>
    public class UnhideContentViewModel : ViewModelBase
    {
        private static readonly UnhideContentViewModel _sharedVM = new UnhideContentViewModel();

        private UnhideContent _contentBlockObj = new UnhideContent();

        public static UnhideContentViewModel SharedVM()
        {
            return _sharedVM;
        }

        public UnhideContent ContentBlockObj
        {
            get { return _contentBlockObj; }
            set { SetProperty(ref _contentBlockObj, value); }
        }
    }
}

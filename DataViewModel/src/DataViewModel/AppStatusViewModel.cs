/*
 * An empty view model that derives from ViewModelBase and adds nothing.
 */
namespace DataViewModel
{
    public class AppStatusViewModel : ViewModelBase
    {
        public AppStatusViewModel()
        {
        }
    }
}

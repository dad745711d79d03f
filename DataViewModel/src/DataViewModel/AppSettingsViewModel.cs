/*
 * An empty view model that derives from ViewModelBase and adds nothing.
 */
namespace DataViewModel
{
    public class AppSettingsViewModel: ViewModelBase
    {
        public AppSettingsViewModel()
        {
        }
    }
}

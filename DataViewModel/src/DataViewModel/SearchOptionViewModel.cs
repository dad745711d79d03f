using System.Collections.Generic;

namespace DataViewModel
{
    /// <summary>
    /// A search option (a combo box or a group of check boxes) and its choices.
    /// </summary>
    public class SearchOptionViewModel : ViewModelBase
    {
        private bool _isEnabled;
        private bool _isVisible;

        public SearchOptionViewModel()
        {
            SearchOptionValues = new List<SearchOptionValueViewModel>();
        }

        public List<SearchOptionValueViewModel> SearchOptionValues { get; set; }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { SetProperty(ref _isEnabled, value); }
        }

        public bool IsVisible
        {
            get { return _isVisible; }
            set { SetProperty(ref _isVisible, value); }
        }
    }
}

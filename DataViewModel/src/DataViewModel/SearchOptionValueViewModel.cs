namespace DataViewModel
{
    /// <summary>
    /// One choice of a search option. Name identifies it across rebuilt lists; Value is the id of
    /// what it stands for (a book, course or term id, or a highlight type).
    /// </summary>
    public class SearchOptionValueViewModel : ViewModelBase
    {
        private bool _isChecked;

        public string Name { get; set; }
        public string Text { get; set; }
        public int Value { get; set; }
        public bool IsVisible { get; set; }
        public bool IsEnabled { get; set; }

        public bool IsChecked
        {
            get { return _isChecked; }
            set { SetProperty(ref _isChecked, value); }
        }
    }
}

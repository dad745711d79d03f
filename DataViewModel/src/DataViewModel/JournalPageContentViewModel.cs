using System.Collections.Generic;
using System.Windows.Media;
using DataViewModel.Model;

namespace DataViewModel
{
    /// <summary>
    /// One page of the journal: its thumbnail, label and the user's notes on it. A page is listed
    /// first with its index only; the rest is filled in when its content has been loaded, and
    /// RefreshContent then tells the view.
    /// </summary>
    public class JournalPageContentViewModel : ViewModelBase
    {
        public int PageIndex { get; set; }
        public string PageLabel { get; set; }
        public Bookmark Bookmark { get; set; }
        public List<Highlight> Highlights { get; set; }
        public List<StickyNote> StickyNotes { get; set; }
        public List<ImportantImages> ImportantImages { get; set; }
        public bool PageLoaded { get; set; }
        public ImageSource ImageSource { get; set; }

        public void RefreshContent()
        {
            OnPropertyChanged("PageLabel");
            OnPropertyChanged("Bookmark");
            OnPropertyChanged("Highlights");
            OnPropertyChanged("StickyNotes");
            OnPropertyChanged("ImportantImages");
            OnPropertyChanged("PageLoaded");
            OnPropertyChanged("ImageSource");
        }
    }
}

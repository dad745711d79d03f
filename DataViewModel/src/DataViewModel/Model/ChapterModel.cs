/*
 * A bindable chapter record whose settable properties each store their value and then raise
 * PropertyChanged with their own property name, so a bound view can refresh that one field. Pages
 * starts as an empty collection, and FirstPage and LastPage are worked out from its two ends on
 * every read rather than being stored.
 */
using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using Evvezo.DataAccess.BookReader;

namespace DataViewModel.Model
{
    public class ChapterModel : INotifyPropertyChanged
    {
        #region Fields
        private Int32 _id;
        private String _title;
        String _shortTitle;
        string _section_type_number;
        private Int32 _content_id;
        private ObservableCollection<PageModel> _pages;
        #endregion

        #region Data members
        public Int32 Id
        {
            get { return _id; }
            set { _id = value; OnPropertyChanged("Id"); }
        }

        public String Title
        {
            get { return _title; }
            set { _title = value; OnPropertyChanged("Title"); }
        }
        public String ShortTitle
        {
            get { return _shortTitle; }
            set { _shortTitle = value; OnPropertyChanged("ShortTitle"); }
        }

        public String SectionTypeNumber
        {
            get { return _section_type_number; }
            set { _section_type_number = value; OnPropertyChanged("SectionTypeNumber"); }
        }

        public Int32 ContentId
        {
            get { return _content_id; }
            set { _content_id = value; OnPropertyChanged("ContentId"); }
        }

        /// <summary>
        /// Gives null instead of throwing when the chapter has no pages.
        /// </summary>
        public PageModel FirstPage
        {
            get
            {
                PageModel r = null;
                if (Pages.Count > 0) r = Pages[0];
                return r;
            }
        }
        /// <summary>
        /// With three pages this returns Pages[2]. With a single page it is the same object as
        /// FirstPage.
        /// </summary>
        public PageModel LastPage
        {
            get
            {
                PageModel r = null;
                if (Pages.Count > 0) r = Pages[Pages.Count - 1];
                return r;

            }
        }
        public ObservableCollection<PageModel> Pages
        {
            get { return _pages; }
            // FirstPage and LastPage both read Pages.Count, so they need Pages to be non-null.
            set { _pages = value; OnPropertyChanged("Pages"); }
        }
        #endregion

        #region CTOR
        public ChapterModel()
        {
            // Created here so FirstPage and LastPage can read Count before any pages are assigned.
            _pages = new ObservableCollection<PageModel>();
        }
        #endregion

        #region Event
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(String propertyName)
        {
            // Raises the event only when something has subscribed.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}

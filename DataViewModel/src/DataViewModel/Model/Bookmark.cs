/*
 * Holds one bookmark's markup id, text, page index, GUID string and creation timestamp. Each
 * setter stores a new value and calls the inherited OnPropertyChanged with the property's name,
 * but only when the value differs from the stored one.
 */
using System.Windows;

namespace DataViewModel.Model
{
    public class Bookmark : ViewModelBase
    {
        #region Private Fields
        private int contentMarkupId;
        private string bookmarkText;
        private int pageIndex;
        private string bookmarkGUID;
        private long createdTimestamp;
        #endregion

        #region Public Properties
        public int ContentMarkupId
        {
            get { return contentMarkupId; }
            set
            {
                if (contentMarkupId != value)
                {
                    contentMarkupId = value;
                    // This string must match the property name exactly; renaming the property
                    // without changing it sends notifications under the old name.
                    OnPropertyChanged("ContentMarkupId");
                }
            }
        }

        public string BookmarkText
        {
            get { return bookmarkText; }
            set
            {
                // String != compares contents, so assigning an equal but separate string, or null
                // over null, stores nothing and notifies nothing.
                if (bookmarkText != value)
                {
                    bookmarkText = value;
                    OnPropertyChanged("BookmarkText");
                }
            }
        }

        public int PageIndex
        {
            get { return pageIndex; }
            set
            {
                if (pageIndex != value)
                {
                    pageIndex = value;
                    OnPropertyChanged("PageIndex");
                }
            }
        }

        public string BookmarkGUID
        {
            get { return bookmarkGUID; }
            set
            {
                if (bookmarkGUID != value)
                {
                    bookmarkGUID = value;
                    OnPropertyChanged("BookmarkGUID");
                }
            }
        }

        public long CreatedTimestamp
        {
            get { return createdTimestamp; }
            set
            {
                // Setting the same timestamp again is skipped, so repeated identical sets notify
                // only once.
                if (createdTimestamp != value)
                {
                    createdTimestamp = value;
                    OnPropertyChanged("CreatedTimestamp");
                }
            }
        }
        #endregion
    }
}

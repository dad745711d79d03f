/*
 * Bindable model for one sticky note: its text, page, markup and entity identifiers, creation
 * stamp and whether it is shown. Each setter stores a new value and then calls OnPropertyChanged
 * with the property's name, so bound views refresh only on real changes.
 */
using System;
using System.Windows;

namespace DataViewModel.Model
{
    /// <summary>
    /// Class wraps about properties required to show StickyNote
    /// </summary>
    public class StickyNote : ViewModelBase
    {
        #region Members
        /// <summary>
        /// Backing fields are private and written only through their setters, so notifications stay
        /// in step with the stored values.
        /// </summary>
        int contentMarkupId;
        string stickyNoteText;
        int pageIndex;
        string entityGUID;

        int createdTimestamp;

        /// <summary>
        /// Starts as Visible, the zero value of the Visibility enum, until the setter assigns
        /// another value.
        /// </summary>
        Visibility stickyNoteVisibility;
        #endregion

        #region Public Properties
        public int ContentMarkupId
        {
            get
            {
                return contentMarkupId;
            }
            set
            {
                if (contentMarkupId != value)
                {
                    contentMarkupId = value;
                    // The string must match the property name exactly, since bindings listen for
                    // that name; renaming one without the other stops updates.
                    OnPropertyChanged("ContentMarkupId");
                }
            }
        }
        public String StickyNoteText
        {
            get
            {
                return stickyNoteText;
            }
            set
            {
                // String inequality compares text, so assigning an equal but separate string
                // raises no notification.
                if (stickyNoteText != value)
                {
                    stickyNoteText = value;
                    OnPropertyChanged("StickyNoteText");
                }
            }
        }
        public int PageIndex
        {
            get
            {
                return pageIndex;
            }
            set
            {
                if (pageIndex != value)
                {
                    pageIndex = value;
                    OnPropertyChanged("PageIndex");
                }
            }
        }
        public String EntityGUID
        {
            get
            {
                return entityGUID;
            }
            set
            {
                if (entityGUID != value)
                {
                    entityGUID = value;
                    OnPropertyChanged("EntityGUID");
                }
            }
        }

        public Visibility StickyNoteVisibility
        {
            get
            {
                return stickyNoteVisibility;
            }
            set
            {
                if (stickyNoteVisibility != value)
                {
                    stickyNoteVisibility = value;
                    OnPropertyChanged("StickyNoteVisibility");
                }
            }
        }
        public int CreatedTimestamp
        {
            get
            {
                return createdTimestamp;
            }
            set
            {
                // Reassigning the current value raises nothing.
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

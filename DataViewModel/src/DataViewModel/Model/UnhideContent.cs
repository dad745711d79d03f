/*
 * Bindable state for the unhide view: which annotation lists and markers are visible, the page
 * number, the popup arrow's vertical placement, and the selected annotation's id, time text and
 * button caption. Most setters update only when the value differs and then call OnPropertyChanged
 * with the property's name; PageVisibility and StandAloneVisibility notify on every assignment.
 * Nothing here links one property to another, so callers set each visibility themselves.
 */
using System.Windows;

namespace DataViewModel.Model
{
    /// <summary>
    /// Class wraps about properties required to show Unhide content (highlights,stickynotes,document images)
    /// </summary>
    public class UnhideContent : ViewModelBase
    {
        #region Members
        /// <summary>
        /// VerticalAlignment starts at Top, its zero enum value, until assigned.
        /// </summary>
        VerticalAlignment arrowPosition;
        int pageNumber;
        /// <summary>
        /// Every Visibility field starts as Visible, the enum's zero value, so all lists and
        /// markers show until a caller hides them.
        /// </summary>
        Visibility bookMarkVisibility;
        Visibility highlightsVisibility;
        Visibility highlightStickyNoteVisibility;
        Visibility stickyNotesVisibility;
        Visibility importantImagesVisibility;
        /// <summary>
        /// Visibility flags for the rich-text, picture and pen note lists, each exposed through its
        /// own property below.
        /// </summary>
        Visibility richTextNoteListVisibility;
        Visibility pictureNoteListVisibility;
        Visibility penNoteListVisibility;

        /// <summary>
        /// Held as text rather than a number, so the view shows whatever string is assigned, with
        /// no parsing or formatting here.
        /// </summary>
        string createdTimestamp;
        string annotationId;
        string buttonContent;
        /// <summary>
        /// Two more flags whose setters, unlike the rest, notify without checking for a change.
        /// </summary>
        Visibility pageVisibility;
        Visibility standAloneVisibility;
        #endregion
        #region Public Members
        public VerticalAlignment ArrowPosition
        {
            get
            {
                return arrowPosition;
            }
            set
            {
                if (arrowPosition != value)
                {
                    arrowPosition = value;
                    // Notification names are literal strings and must match the property names, or
                    // bound elements stop refreshing.
                    OnPropertyChanged("ArrowPosition");
                }
            }
        }
        public Visibility BookMarkVisibility
        {
            get
            {
                return bookMarkVisibility;
            }
            set
            {
                if (bookMarkVisibility != value)
                {
                    bookMarkVisibility = value;
                    OnPropertyChanged("BookMarkVisibility");
                }
            }
        }
        public Visibility HighlightsVisibility
        {
            get
            {
                return highlightsVisibility;
            }
            set
            {
                // Compares through the getter, which returns the same field, so the check behaves
                // like the others.
                if (HighlightsVisibility != value)
                {
                    highlightsVisibility = value;
                    OnPropertyChanged("HighlightsVisibility");
                }
            }
        }

        public Visibility StickyNotesVisibility
        {
            get
            {
                return stickyNotesVisibility;
            }
            set
            {
                if (stickyNotesVisibility != value)
                {
                    stickyNotesVisibility = value;
                    OnPropertyChanged("StickyNotesVisibility");
                }
            }
        }

        public Visibility ImportantImagesVisibility
        {
            get
            {
                return importantImagesVisibility;
            }
            set
            {
                if (importantImagesVisibility != value)
                {
                    // The field is updated before the notification, so a handler reading the
                    // property sees the new value.
                    importantImagesVisibility = value;
                    OnPropertyChanged("ImportantImagesVisibility");
                }
            }
        }
        public Visibility HighlightStickyNoteVisibility
        {
            get
            {
                return highlightStickyNoteVisibility;
            }
            set
            {
                if (highlightStickyNoteVisibility != value)
                {
                    highlightStickyNoteVisibility = value;
                    OnPropertyChanged("HighlightStickyNoteVisibility");
                }
            }
        }

        public Visibility PictureNoteListVisibility
        {
            get
            {
                return pictureNoteListVisibility;
            }
            set
            {
                if (pictureNoteListVisibility != value)
                {
                    pictureNoteListVisibility = value;
                    OnPropertyChanged("PictureNoteListVisibility");
                }
            }
        }

        public int PageNumber
        {
            get
            {
                return pageNumber;
            }
            set
            {
                // Page numbers are stored as given; no range check is done, so zero or negative
                // values pass through.
                if (pageNumber != value)
                {
                    pageNumber = value;
                    OnPropertyChanged("PageNumber");
                }
            }
        }

        public string CreatedTimestamp
        {
            get
            {
                return createdTimestamp;
            }
            set
            {
                if (createdTimestamp != value)
                {
                    createdTimestamp = value;
                    OnPropertyChanged("CreatedTimestamp");
                }
            }
        }
        public string AnnotationId
        {
            get
            {
                return annotationId;
            }
            set
            {
                // String comparison is by text, so reassigning an equal id raises no notification.
                if (annotationId != value)
                {
                    annotationId = value;
                    OnPropertyChanged("AnnotationId");
                }
            }
        }

        public string ButtonContent
        {
            get
            {
                return buttonContent;
            }
            set
            {
                // Setting the same caption again leaves the view untouched, as no event is raised.
                if (buttonContent != value)
                {
                    buttonContent = value;
                    OnPropertyChanged("ButtonContent");
                }
            }
        }


        public Visibility RichTextNoteListVisibility
        {
            get
            {
                return richTextNoteListVisibility;
            }
            set
            {
                if (richTextNoteListVisibility != value)
                {
                    richTextNoteListVisibility = value;
                    OnPropertyChanged("RichTextNoteListVisibility");
                }
            }
        }

        public Visibility PenNoteListVisibility
        {
            get
            {
                return penNoteListVisibility;
            }
            set
            {
                if (penNoteListVisibility != value)
                {
                    penNoteListVisibility = value;
                    OnPropertyChanged("PenNoteListVisibility");
                }
            }
        }

        public Visibility PageVisibility
        {
            get { return pageVisibility; }
            // Unlike the setters above, this one has no equality check, so even assigning the
            // current value raises a notification.
            set
            {
                pageVisibility = value;
                OnPropertyChanged("PageVisibility");
            }
        }

        public Visibility StandAloneVisibility
        {
            get { return standAloneVisibility; }
            // Also notifies on every assignment, so repeated sets refresh bindings each time.
            set
            {
                standAloneVisibility = value;
                OnPropertyChanged("StandAloneVisibility");
            }
        }

        #endregion
    }
}

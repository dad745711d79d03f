/*
 * Holds the bindable state of one journal note: stored values such as ids, page index, order,
 * text, HTML text, timestamp and web links, plus view-only values such as visibilities, image
 * sources, widths and a border. Every property wraps a private field and calls OnPropertyChanged
 * from ViewModelBase with its own name, so bound controls re-read the value. The visibility
 * properties choose which presenter is shown (rich text, photo, pen note, image annotation,
 * stand-alone content) and whether the font-size and web-link popups and the progress ring appear.
 * No setter reads or changes another property, so they can be assigned in any order.
 */
using System;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows;
using Weblink = Evvezo.DataAccess.Journal.JournalAssetWeblinkDAO;

namespace DataViewModel.Model
{
    /// <summary>
    /// Represent a Journal Note entity stored in database 
    /// </summary>
    public class JournalNote : ViewModelBase
    {
        #region Private Fields

        /// <summary>
        /// The plain text and the HTML text of the note live in separate fields. Nothing in this
        /// class keeps the two in step, so whoever sets one must set the other if both are shown.
        /// </summary>
        private string addNoteText;

        private string addNoteHtmlText;

        private string imgPhotoVideoSource;

        private int pageIndex;

        private int contentOrder;

        private int id;

        private int journalAssetId;

        private int journalAssetMarkupId;

        private Int64 createdTimestamp;

        private int ugcType;

        /// <summary>
        /// The constructor never assigns this field, so it starts at the enum default,
        /// Visibility.Visible, while most of the other visibility fields start Collapsed.
        /// </summary>
        private Visibility controlsVisibility;

        private Visibility richTextNoteVisibility;

        private Visibility photoNoteVisibility;

        /// <summary>
        /// Weblink is the alias for JournalAssetWeblinkDAO declared in the usings. The array stays
        /// null until WebLinks is assigned, so bindings and callers must allow for a missing list.
        /// </summary>
        private Weblink[] webLinks;

        private Visibility progressRingVisibility;

        private Visibility fontSizePopup;

        private Visibility webLinkPopup;

        private ImageSource photoNoteImgSource;

        private int penNoteLandscapeImageWidth;

        private int penNotePopUpWidth;

        private Thickness borderThickness;

        private string penNoteImagePath;

        private string popupPenNoteImagePath;

        private Visibility penNoteVisibility;

        /// <summary>
        /// This field, and playIconVisibility below, are not set by the constructor either, so both
        /// start Visible.
        /// </summary>
        private Visibility imageAnnotationVisibility;

        private Visibility standAloneContentVisibility;

        private Visibility playIconVisibility;
        #endregion
        #region Constructor

        /// <summary>
        /// Starts the note with the progress ring, the rich-text, photo and pen presenters, both
        /// popups and the stand-alone content hidden. The controls, image-annotation and play-icon
        /// visibilities are left at Visible.
        /// </summary>
        public JournalNote()
        {
            this.progressRingVisibility = Visibility.Collapsed;
            this.richTextNoteVisibility = Visibility.Collapsed;
            this.photoNoteVisibility = Visibility.Collapsed;
            //Annotation
            this.PenNoteVisibility = Visibility.Collapsed;

            this.fontSizePopup = Visibility.Collapsed;
            this.webLinkPopup = Visibility.Collapsed;
            this.standAloneContentVisibility = Visibility.Collapsed;
            // Thickness takes left, top, right, bottom, so the note gets only a bottom edge 2
            // units thick and no side or top border.
            this.borderThickness = new Thickness(0, 0, 0, 2);

        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Database Id of this journal note
        /// </summary>
        public int Id
        {
            get
            {
                return id;
            }
            set
            {
                // Setters in this class compare before assigning, so assigning the same value
                // again raises no notification. For example, setting Id to 5 twice notifies only
                // once.
                if (this.id != value)
                {
                    this.id = value;
                    // Bindings find the property by this text, so it must match the property name
                    // exactly. If the property is renamed without changing the string, bound
                    // controls stop updating.
                    OnPropertyChanged("Id");
                }
            }
        }

        /// <summary>
        /// Page Index of that note
        /// </summary>
        public int PageIndex
        {
            get
            {
                return this.pageIndex;
            }
            set
            {
                if (this.pageIndex != value)
                {
                    this.pageIndex = value;
                    OnPropertyChanged("PageIndex");
                }
            }
        }

        /// <summary>
        /// Content Order of that journal note
        /// </summary>
        public int ContentOrder
        {
            get
            {
                return this.contentOrder;
            }
            set
            {
                if (this.contentOrder != value)
                {
                    this.contentOrder = value;
                    OnPropertyChanged("ContentOrder");
                }
            }
        }

        /// <summary>
        /// Content of that journal note
        /// </summary>
        public string AddNoteText
        {
            get
            {
                return this.addNoteText;
            }
            set
            {
                // String inequality compares contents, so assigning an equal string built
                // elsewhere raises nothing. Changing null to an empty string does notify, because
                // null and "" are different values.
                if (this.addNoteText != value)
                {
                    this.addNoteText = value;
                    OnPropertyChanged("AddNoteText");
                }
            }
        }

        /// <summary>
        /// Html content of that journal note
        /// </summary>
        public string AddNoteHtmlText
        {
            get
            {
                return this.addNoteHtmlText;
            }
            set
            {
                if (this.addNoteHtmlText != value)
                {
                    this.addNoteHtmlText = value;
                    OnPropertyChanged("AddNoteHtmlText");
                }
            }
        }

        /// <summary>
        /// JournalId of that journal note
        /// </summary>
        public int JournalAssetId
        {
            get
            {
                return journalAssetId;
            }
            set
            {
                // Like Id, this is a plain int with no range check, so zero or negative values are
                // stored and announced like any other.
                if (this.journalAssetId != value)
                {
                    this.journalAssetId = value;
                    OnPropertyChanged("JournalAssetId");
                }
            }
        }

        /// <summary>
        /// Created Timestamp of that journal note
        /// </summary>
        public Int64 CreatedTimestamp
        {
            get
            {
                return this.createdTimestamp;
            }
            set
            {
                if (this.createdTimestamp != value)
                {
                    this.createdTimestamp = value;
                    OnPropertyChanged("CreatedTimestamp");
                }
            }
        }

        /// <summary>
        /// Visibility of Rich Text Control
        /// </summary>
        public Visibility RichTextNoteVisibility
        {
            get { return this.richTextNoteVisibility; }
            set
            {
                // Starts Collapsed from the constructor. A view shows the rich-text control only
                // after this is set to Visible.
                if (this.richTextNoteVisibility != value)
                {
                    this.richTextNoteVisibility = value;
                    OnPropertyChanged("RichTextNoteVisibility");
                }
            }
        }
        
        public Weblink[] WebLinks
        {
            get { return webLinks; }
            set
            {
                // Arrays are compared by reference, so assigning a new array with the same links
                // still notifies. Changing elements inside the current array raises nothing, so a
                // view refreshes its list only when a new array is assigned.
                if (this.webLinks != value)
                {
                    this.webLinks = value;
                    OnPropertyChanged("WebLinks");
                }
            }
        }

        public Visibility ControlsVisibility
        {
            get { return this.controlsVisibility; }
            set
            {
                if (this.controlsVisibility != value)
                {
                    this.controlsVisibility = value;
                    OnPropertyChanged("ControlsVisibility");
                }
            }
        }

        /// <summary>
        /// Visibility of ProgressRing
        /// </summary>
        public Visibility ProgressRingVisibility
        {
            get
            {
                return this.progressRingVisibility;
            }
            set
            {
                // Unlike the other setters, this one has no equality check. Every assignment
                // raises ProgressRingVisibility, even when the value is unchanged.
                this.progressRingVisibility = value;
                OnPropertyChanged("ProgressRingVisibility");
            }
        }

        /// <summary>
        /// Visibility of FontSize Popup
        /// </summary>
        public Visibility FontSizePopup
        {
            get
            {
                return this.fontSizePopup;
            }
            set
            {
                if (this.fontSizePopup != value)
                {
                    // Starts Collapsed. Only assigning a different value makes the popup's binding
                    // react.
                    this.fontSizePopup = value;
                    OnPropertyChanged("FontSizePopup");
                }
            }
        }

        /// <summary>
        /// Visibility of WebLink Popup
        /// </summary>
        public Visibility WebLinkPopup
        {
            get { return this.webLinkPopup; }
            set
            {
                if (this.webLinkPopup != value)
                {
                    this.webLinkPopup = value;
                    OnPropertyChanged("WebLinkPopup");
                }
            }
        }

        /// <summary>
        /// Source of Video/Photo of that journal note
        /// </summary>
        public string ImgPhotoVideoSource
        {
            get
            {
                return this.imgPhotoVideoSource;
            }
            set
            {
                if (this.imgPhotoVideoSource != value)
                {
                    this.imgPhotoVideoSource = value;
                    OnPropertyChanged("ImgPhotoVideoSource");
                }
            }
        }

        /// <summary>
        /// Source of Photo passed to Binding which will show the photo in photo control
        /// </summary>
        public ImageSource PhotoNoteImgSource
        {
            get { return this.photoNoteImgSource; }
            set
            {
                // The check avoids a notification when the same image object is assigned again.
                if ( this.photoNoteImgSource != value)
                {
                    this.photoNoteImgSource = value;
                    OnPropertyChanged("PhotoNoteImgSource");
                }
            }
        }

        /// <summary>
        /// Visibility of Photo Control
        /// </summary>
        public Visibility PhotoNoteVisibility
        {
            get { return this.photoNoteVisibility; }
            set
            {
                // Starts Collapsed. Nothing here ties it to PhotoNoteImgSource, so setting an
                // image does not by itself show the photo control.
                if (this.photoNoteVisibility != value)
                {
                    this.photoNoteVisibility = value;
                    OnPropertyChanged("PhotoNoteVisibility");
                }
            }
        }

        /// <summary>
        /// UGC.Type
        /// </summary>
        public int UgcType
        {
            get { return this.ugcType; }
            set
            {
                // Stored as a raw int with no validation, so any number is accepted.
                if (this.ugcType != value)
                {
                    this.ugcType = value;
                    OnPropertyChanged("UgcType");
                }
            }
        }

        /// <summary>
        /// Border Thickness of that journal note
        /// </summary>
        public Thickness BorderThickness
        {
            get { return this.borderThickness; }
            set
            {
                // Thickness is a struct whose equality compares all four sides. A new Thickness(0,
                // 0, 0, 2) equal to the current one therefore raises nothing.
                if (this.borderThickness != value)
                {
                    this.borderThickness = value;
                    OnPropertyChanged("BorderThickness");
                }
            }
        }

        public string PenNoteImagePath
        {
            get
            {
                return this.penNoteImagePath;
            }
            set
            {
                // Only the path text is stored here. Nothing in this class checks that a file
                // exists at it or loads it.
                if (this.penNoteImagePath != value)
                {
                    this.penNoteImagePath = value;
                    OnPropertyChanged("PenNoteImagePath");
                }
            }
        }

        public string PopupPenNoteImagePath
        {
            get
            {
                return this.popupPenNoteImagePath;
            }
            set
            {
                if (this.popupPenNoteImagePath != value)
                {
                    this.popupPenNoteImagePath = value;
                    OnPropertyChanged("PopupPenNoteImagePath");
                }
            }
        }

        /// <summary>
        /// Visibility of Pen Note Control
        /// </summary>
        public Visibility PenNoteVisibility
        {
            get { return this.penNoteVisibility; }
            set
            {
                if (this.penNoteVisibility != value)
                {
                    this.penNoteVisibility = value;
                    OnPropertyChanged("PenNoteVisibility");
                }
            }
        }

        /// <summary>
        /// Visibility of Image Annotation Control
        /// </summary>
        public Visibility ImageAnnotationVisibility
        {
            get { return this.imageAnnotationVisibility; }
            set
            {
                if (this.imageAnnotationVisibility != value)
                {
                    this.imageAnnotationVisibility = value;
                    OnPropertyChanged("ImageAnnotationVisibility");
                }
            }
        }

        public int PenNoteLandscapeImageWidth
        {
            get { return this.penNoteLandscapeImageWidth; }
            set
            {
                // Plain int with no range check. Zero or negative widths are stored and passed on
                // to bindings unchanged.
                if (this.penNoteLandscapeImageWidth != value)
                {
                    this.penNoteLandscapeImageWidth = value;
                    OnPropertyChanged("PenNoteLandscapeImageWidth");
                }
            }
        }

        public int PenNotePopUpWidth
        {
            get { return this.penNotePopUpWidth; }
            set
            {
                if (this.penNotePopUpWidth != value)
                {
                    this.penNotePopUpWidth = value;
                    OnPropertyChanged("PenNotePopUpWidth");
                }
            }
        }

        /// <summary>
        /// Annotation MarkupId
        /// </summary>
        public int JournalAssetMarkupId
        {
            get
            {
                return journalAssetMarkupId;
            }
            set
            {
                // Kept apart from JournalAssetId and defaults to 0 until assigned, since the
                // constructor leaves it alone.
                if (this.journalAssetMarkupId != value)
                {
                    this.journalAssetMarkupId = value;
                    OnPropertyChanged("JournalAssetMarkupId");
                }
            }
        }

        /// <summary>
        /// StandAloneContentVisibility
        /// </summary>
        public Visibility StandAloneContentVisibility
        {
            get { return this.standAloneContentVisibility; }
            set
            {
                // Starts Collapsed like the other presenters, and is changed only when a caller
                // sets it.
                if (this.standAloneContentVisibility != value)
                {
                    this.standAloneContentVisibility = value;
                    OnPropertyChanged("StandAloneContentVisibility");
                }
            }
        }

        /// <summary>
        /// Visibility of PlayIcon in Video Image Annotation
        /// </summary>
        public Visibility PlayIconVisibility
        {
            get { return playIconVisibility; }
            set
            {
                // Starts Visible because the constructor does not collapse it. A note with no
                // video still reports a visible play icon unless a caller hides it.
                if (playIconVisibility != value)
                {
                    playIconVisibility = value;
                    OnPropertyChanged("PlayIconVisibility");
                }
            }
        }
        #endregion
        
    }
}

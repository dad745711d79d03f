/*
 * Holds the journal's shared literals. These are user-facing messages, element names looked up in
 * the visual tree, image paths for the pen colour and width buttons, and sizes for fonts, pen
 * strokes and popups. Two regular expressions cover line breaks and web links. Every member is a
 * compile-time const except the last three static booleans, which hold mouse and selection state
 * that changes at run time.
 */
namespace Evvezo.TextBooks.Journal.Helper
{
    /// <summary>
    /// Contains all the string constants required in Journal Application
    /// </summary>
    class Utilities
    {
        #region Strings UX - Related Constants
        public const string BUTTON_CONTENT_HIDE = "Hide";
        public const string BUTTON_CONTENT_SHOW = "Show";

        public const string GUID_TEXT = "-journalobject-";
        public const string HYPERLINK_PREFIX = "http://";
        public const string WWW = "www";
        /// <summary>
        /// HYPERLINK_PREFIX includes the two slashes while HTTPS stops at the colon, so a
        /// StartsWith test against HTTPS accepts any https address; WWW has no trailing dot, so
        /// such a test also accepts a word like "wwwx".
        /// </summary>
        public const string HTTPS = "https:";
        public const string COMING_SOON_MESSAGE = "Coming Soon...";
        public const string FEATURE_UNDER_DEVELOPMENT_MESSAGE = "This feature is under development.";
        public const string INVALID_URL_MESSAGE = "Invalid URL !";
        /// <summary>
        /// Alternatives are tried left to right, so the longest run is listed first: in "a\n\n\nb"
        /// one match "\n\n\n" is found, whereas with "\n" first the same text would yield three
        /// single-newline matches.
        /// </summary>
        public const string REGEX_PATTERN_FOR_HIGHLIGHT = @"(\n\n\n|\n\n|\n)";
        /// <summary>
        /// Each value equals one alternative of REGEX_PATTERN_FOR_HIGHLIGHT, so a match's Value can
        /// be compared with these to tell three newlines from two or one.
        /// </summary>
        public const string HIGHLIGHT_TITLE = "\n\n\n";
        public const string HIGHLIGHT_PARAGRAPH = "\n\n";
        public const string HIGHLIGHT_SPACE = "\n";
        public const string HYPERLINK_MATCH_PATTERN = @"(((http|https)://)|(www\.))+(([a-zA-Z0-9\._-]+\.[a-zA-Z]{2,6})|([0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}))(/[a-zA-Z0-9\&amp;%_\./-~-]*)?";
        /// <summary>
        /// Text placed between these two tags forms a FlowDocument element string.
        /// </summary>
        public const string FLOW_DOCUMENT_START = "<FlowDocument>";
        public const string FLOW_DOCUMENT_END = "</FlowDocument>";
        public const int DEVICE_ID = 1694;

        public const int TEXT_NOTE = 1;


        /// <summary>
        /// WPF sizes are in device-independent units of 1/96 inch, so these four ascend from 8 to
        /// 28; the labels LSTPOPUP_FONT_SMALL to LSTPOPUP_FONT_XLARGE list the same steps in the
        /// same order.
        /// </summary>
        public const double FONT_SMALL = 8;
        public const double FONT_MEDIUM = 12;
        public const double FONT_LARGE = 20;
        public const double FONT_XLARGE = 28;

 
        /// <summary>
        /// A fixed popup height in device-independent units, independent of the window size.
        /// </summary>
        public const double SHOW_CONTENT_POP_UP_HEIGHT = 500;

        //Strings
        public const string SINGLE_WHITE_SPACE = " ";

        /// <summary>
        /// Width equals height at each step (4, 6, 8), so the stroke tip keeps the same size in
        /// both directions; the steps line up with BUTTON_THIN, BUTTON_MEDIUM and BUTTON_THICK and
        /// with their image paths further down.
        /// </summary>
        public const double BUTTON_THIN_WIDTH = 4;
        public const double BUTTON_THIN_HEIGHT = 4;

        public const double BUTTON_MEDIUM_WIDTH = 6;
        public const double BUTTON_MEDIUM_HEIGHT = 6;

        public const double BUTTON_THICK_WIDTH = 8;
        public const double BUTTON_THICK_HEIGHT = 8;

        public const string PENNOTE_ERASE_POPUP = "Erase all writing on this page?";

          //BookMark
        public const string BOOKMARK_GRID = "BookMarkGrid";
        /// <summary>
        /// FindChild and FindParent compare FrameworkElement.Name with ==, an exact case-sensitive
        /// match, so any name from this list passed to them must match the element's name character
        /// for character; FindChild returns the first hit in depth-first order.
        /// </summary>
        public const string BOOKMARK_HIDE_RECTANGLE = "BookMarkHideRectangle";
        public const string BOOKMARK_HIDE_BUTTON = "BtnBookMarkHide";

         //Image
        public const string IMAGE_GRID = "ImageGrid";
        public const string IMAGE_HIDE_RECTANGLE = "ImageHideRectangle";
        public const string IMAGE_HIDE_BUTTON = "BtnImageHide";

        //StickyNote
        public const string STICKY_NOTE_GRID = "StickyNoteGrid";
        public const string STICKYNOTE_HIDE_RECTANGLE = "StickyNoteHideRectangle";
        public const string STICKYNOTE_HIDE_BUTTON = "BtnStickyNoteHide";

        //HighLight
        public const string HIGHLIGHT_GRID = "HighlightGrid";
        public const string HIGHLIGHT_HIDE_RECTANGLE = "HighlightHideRectangle";
        public const string HIGHLIGHT_HIDE_BUTTON = "BtnHighlightHide";

        //StickyNote Highlight 
        public const string HIGHLIGHT_STICKYNOTE_GRID = "StickyNoteHighlightGrid";
        public const string HIGHLIGHT_STICKYNOTE_HIDE_RECTANGLE = "HighlightStickyNoteHideRectangle";
        public const string HIGHLIGHT_STICKYNOTE_HIDE_BUTTON = "BtnStickyNoteHighlightHide";

        public const string HIGHLIGHT_HIDE_GUID_TEXTBLOCK = "TxtHighlightHideGUID";
        public const string HIGHLIGHT_STICKYNOTE_HIDE_GUID_TEXTBLOCK = "TxtHighlightStickyNoteHideGUID";

        //RichTextNote
        public const string RICHTEXTNOTE_HIDE_RECTANGLE = "RichTextNoteHideRectangle";
        public const string RICHTEXTNOTE_HIDE_BUTTON = "BtnRichTextNoteHide";

        //Hide Rectangle names used in 'DataContext'
        public const string STICKYNOTE_HIDE_GUID_TEXTBLOCK = "TxtStickyNoteHideGUID";
        public const string IMAGE_HIDE_GUID_TEXTBLOCK = "TxtImageHideGUID";

        //Grid names used in 'DataViewModal'
        public const string GRID_ADD_MENU = "GridAddNoteMenu";
        public const string CONTENT_BLOCK_GRID = "GridContentBlock";
        public const string RICH_TEXT_EDITOR = "RichTextEditor";
        public const string RICH_TEXT_GRID = "GridRichTextNote";
        public const string RICH_TEXT_ADD_GRID = "GridAddRichTextNote";

        public const string RICH_TEXT_USERCONTROL = "RichTextEditorUserControl";

        //Listview names
        public const string LISTVIEW_PORTRAIT_TEMPLATE = "lstJournalPageItemsPortrait";
        public const string LISTVIEW_LANDSCAPE_TEMPLATE = "lstJournalPageItemsLandscape";

        /// <summary>
        /// "Small", "Medium" and "Large" also appear as BUTTON_ERASE_SMALL, BUTTON_MEDIUM and
        /// BUTTON_ERASE_LARGE, so the string alone does not say which menu a value came from.
        /// </summary>
        public const string LSTPOPUP_FONT_SMALL = "Small";
        public const string LSTPOPUP_FONT_MEDIUM = "Medium";
        public const string LSTPOPUP_FONT_LARGE = "Large";
        public const string LSTPOPUP_FONT_XLARGE = "X-Large";
        //Picture
        public const string PICTURE_ADD_GRID = "GridAddPictureMenu";
        public const string PICTURE_ADD_NOTE = "GridAddPictureNote";

        //Stand Alone page elements
        public const string GRID_LIST_ADDNOTE_MENU_STANDALONE = "GridListAddNoteMenuStandAlone";
        public const string GRID_LIST_ADD_PHOTE_VIDEO_LIST_STANDALONE = "GridAddPictureNoteStandAlone";
        public const string GRID_LIST_PICTURE_MENU_STANDALONE = "GridListAddPictureMenuStandAlone";
        public const string GRID_LIST_ADDRICHTEXTNOTE_STANDALONE = "GridAddRichTextNoteStandAlone";

        //Thumbnail names used in 'DataContext'
        public const string THUMBNAIL_IMAGE = "Photo";

        //Picture note gridnames  
        public const string PICTURE_GRID = "GridPictureNote";
        public const string PICTURENOTE_HIDE_BUTTON = "BtnPictureNoteHide";
        public const string PICTURENOTE_HIDE_RECTANGLE = "PictureNoteHideRectangle";
        #endregion

        #region Annotation strings
        public const string ANNOTATION_ADD_GRID = "GridAddAnnotation";
        public const string ANNOTATION_GRID = "GridPenNote";
        public const string GRID_PEN_NOTE_USER_CONTROL = "GridPenNoteUserControl";
        public const string ANNOTATION_USER_CONTROL = "userControlAnnotation";
        public const string PENNOTE_HIDE_RECTANGLE = "PennoteHideRectangle";
        public const string BUTTON_PENNOTE_HIDE = "BtnPennoteHide";

        public const string BUTTON_BLACK = "Black";
        public const string BUTTON_BLUE = "Blue";
        public const string BUTTON_RED = "Red";
        public const string BUTTON_GREEN = "Green";

        public const string BUTTON_THIN = "Thin";
        public const string BUTTON_MEDIUM = "Medium";
        public const string BUTTON_THICK = "Thick";

        public const string BUTTON_ERASE_SMALL = "Small";
        public const string BUTTON_ERASE_LARGE = "Large";

        /// <summary>
        /// Paths start with a slash, so WPF resolves them from the application root; moving or
        /// renaming an image file means updating the matching path here.
        /// </summary>
        public const string BUTTON_BLACK_URI = "/Journal/Images/EditBlack.png";
        public const string BUTTON_BLUE_URI = "/Journal/Images/EditBlue.png";
        public const string BUTTON_RED_URI = "/Journal/Images/EditRed.png";
        public const string BUTTON_GREEN_URI = "/Journal/Images/EditGreen.png";

        public const string BUTTON_THIN_URI = "/Journal/Images/BrushSmall.png";
        public const string BUTTON_MEDIUM_URI = "/Journal/Images/BrushMedium.png";
        public const string BUTTON_THICK_URI = "/Journal/Images/BrushLarge.png";

        /// <summary>
        /// The plain brush image, distinct from the colour and width images above.
        /// </summary>
        public const string BUTTON_DEFAULT_URI = "/Journal/Images/Brush.png";

        /// <summary>
        /// Same value as ANNOTATION_USER_CONTROL; renaming that element means changing both
        /// constants or they will point at different names.
        /// </summary>
        public const string USERCONTROL_PEN_NOTE = "userControlAnnotation";

        #region Video strings
        public const string WEBCAM_ERROR_MESSAGE = "Unable to detect webcam";
        public const string VIDEO_PLAY_ICON = "PlayIcon";
        public const string PLAY_ICON_LIST_STANDALONE = "PlayIconListStandalone";
        public const string PLAY_ICON_BORDER_STANDALONE = "PlayIconBorderStandalone";
        #endregion
       #endregion

        #region StandAlone page
        public const string GRID_STANDALONE_UNHIDE_CONTENT = "GridStandAloneUnhideContent";
        public const string STANDALONE_GRID = "StandAloneGrid";
        public const string TEXTBLOCK_BORDER_HIDDEN_CONTENTS = "TextBlockBoderHiddenContents";
        /// <summary>
        /// Starts with a space so it can follow a count directly: 3 plus this text reads "3 hidden
        /// notes.".
        /// </summary>
        public const string HIDDEN_COUNT = " hidden notes.";
        public const string BORDER_MENU_STANDALONE = "BdrMenuStandAlone";
        public const string BORDER_STANDALONE = "BdrStandAlone";
        public const string BORDER_RICHTEXT_STANDALONE = "BdrRichTextStandAlone";
        public const string POPUP_SIZE = "PopupSize";
        public const string POPUP_HYPERLINK = "PopupHyperLink";
        public const string GRID_LIST_ADD_RICHTEXTNOTE_STANDALONE = "GridListAddRichTextNoteStandAlone";
        /// <summary>
        /// Message text shown when a note cannot be added at the current position.
        /// </summary>
        public const string CONTENT_BLOCK_WARNING = "You cannot add more notes here. Please try inserting between other notes.";
        public const string GRID_LIST_ADD_PENNOTE_STANDALONE = "GridListAddPenNoteStandAlone";
        public const string BORDER_PENNOTE_STANDALONE = "BdrPenNoteStandAlone";
        public const string BORDER_PICTURE_MENU_STANDALONE = "BdrPictureMenuStandAlone";
        public const string BORDER_LIST_STANDALONE = "BdrListStandAlone";
        public const string BUTTON_CAMERA_LIST_STANDALONE = "BtnCameraListStandalone";
        public const string BUTTON_CAMERA_BORDER_STANDALONE = "BtnBorderCamera";
        public const string THUMBNAIL_IMAGE_LIST = "ListPhotoStandalone";
        public const string THUMBNAIL_IMAGE_BORDER = "PhotoBorder";
        public const string BORDER_PHOTO_VIDEO_STANDALONE = "BdrPhotoVideoStandAlone";
        public const string BUTTON_VIDEO_LIST_STANDALONE = "BtnVideoListStandalone";
        public const string BUTTON_VIDEO_BORDER_STANDALONE = "BtnBorderVideo";
        public const string BUTTON_FOLDER_LIST_STANDALONE = "BtnFolderListStandalone";
        public const string BUTTON_FOLDER_BORDER_STANDALONE = "BtnBorderFolder";
        #endregion
       #region Extra

        #region MouseActions
        /// <summary>
        /// Static and not const, so one copy is shared by every page in the process and keeps its
        /// value until code assigns it again; all three start false.
        /// </summary>
        public static bool contentRectangleHideButtonCollapsed = false;
        public static bool isSelectionChanged = false;
        public static bool IsMouseUpEventHandled = false;
        #endregion

        #endregion
    }
}

/*
 * Defines the fixed vocabulary of the analytics records: enums for record kinds, actions,
 * sessions, apps, features and errors, each with a switch-based method that turns a value into the
 * exact string written into the JSON output. The item classes call these mapping methods while
 * serializing, so a label changed here changes the emitted data. Values with no case, such as
 * COUNT entries or numbers cast outside an enum, map to an empty string rather than throwing. A
 * small set of session types is marked as root level, and several further enums carry string
 * labels through EnumStringValue attributes.
 */
using System;
using System.Linq;
using Misc;

namespace Evvezo.Analytics
{
    /// <summary>
    /// Static holder only: it keeps no instance state, and its public static fields can be read and
    /// written from anywhere in the process.
    /// </summary>
    public static class AnalyticsDefs
    {
        /// <summary>
        /// Idle threshold in seconds. AnalyticsItemSession.SerializeSessionEnd adds this amount to
        /// the measured time of an IDLE session, so changing it alters every reported idle
        /// duration.
        /// </summary>
        public const int kMaxIdleTimeSeconds = 120;

        // Boolean indicating if the user is currently active (e.g. the user is interacting with the app).
        public static bool userActive = false;

        //NOTE: Please do not change the namespace. Thanks!
        public enum ITEM_TYPE
        {
            /// <summary>
            /// Numbered from 1, so default(ITEM_TYPE), which is 0, names no member, and
            /// GetAnalyticsItemType returns an empty string for it.
            /// </summary>
            ACTION = 1,
            ERROR = 2,
            SESSION = 3
        }

        //NOTE: Please do not change the namespace. Thanks!
        public enum ACTION_TYPE
        {
            /// <summary>
            /// Numbered from 0 in declaration order, so OPEN is 0, TAP is 28 and COUNT is 29.
            /// AnalyticsItemAction writes the action only when the value is below COUNT. A new
            /// member must therefore go before COUNT and get a case in GetAnalyticsActionType, or
            /// it will be dropped or written as an empty string.
            /// </summary>
            OPEN,
            CLOSE,
            FLIP,
            CREATE,
            DELETE,
            UPDATE,
            GET,
            LOOKUP,
            START,
            STOP,
            ERROR,
            ADD,
            REMOVE,
            SHOW,
            HIDE,
            CANCEL,
            DISMISS,
            MARK,
            UNMARK,
            ACTIVE,
            INACTIVE,
            GOTO,
            TOGGLE,
            POST,
            LOGIN,
            LOGOUT,
            FINISH,
            RESET,
            TAP,
            COUNT
        }

        //NOTE: Please do not change the namespace. Thanks!
        public enum SESSION_TYPE
        {
            /// <summary>
            /// APP is the first member and value 0, so it is the SessionType of a session item
            /// built without an explicit type.
            /// </summary>
            APP,
            CM,
            BOOK,
            PAGE,
            QUIZME,
            JOURNAL,
            IDLE,
            DT2Z,
            THREE_D,
            FULL_SCREEN,
            INACTIVE,
            BOOKGALLERY,
            PEN,
            FLASHCARDS,
            TELLFRIENDS,
            CHAPTER,
            CARD,
            TAP2ZOOM,
            EVVEZO_ME
        }

        /// <summary>
        /// A public mutable array: IsRootLevelSessionType reads its current contents on each call,
        /// so replacing or editing an element elsewhere changes the answer for every caller.
        /// </summary>
        public static SESSION_TYPE[] RootLevelSessions = { SESSION_TYPE.CM, SESSION_TYPE.BOOK, SESSION_TYPE.JOURNAL, SESSION_TYPE.FLASHCARDS };

        public static bool IsRootLevelSessionType(SESSION_TYPE sessionType)
        {
            bool isRootLevelSessionType = false;
            // Linear scan that stops at the first match. For example, BOOK matches the second
            // element and gives true, while PAGE matches none and gives false.
            foreach (var s in RootLevelSessions)
            {
                if (s == sessionType)
                {
                    isRootLevelSessionType = true;
                    break;
                }
            }
            // Stays false unless a match was found, so an empty RootLevelSessions array gives
            // false for every type.
            return isRootLevelSessionType;
        }

        // The APP_TYPE should match the APP_SKU taken from the native app for all matching sources.
        // For example, the BookReader App_Type must be "BookReader".
        //NOTE: Please do not change the namespace. Thanks!
        public enum APP_TYPE
        {
            /// <summary>
            /// Starting at 1 makes the rest follow in sequence: JOURNAL is 2, CM is 5, STORE is 7,
            /// COUNT is 8, and WEB, declared after COUNT, is 9. COUNT therefore does not bound the
            /// valid apps, and default(APP_TYPE), which is 0, maps to an empty string.
            /// </summary>
            BOOKREADER = 1,
            JOURNAL,
            TEXTBOOK,
            TEXTBOOKINTERNATIONAL,
            CM,
            FLASHCARDS,
            STORE,
            COUNT,
            WEB
        }

        //NOTE: Please do not change the namespace. Thanks!
        public enum FEATURE_TYPE
        {
            /// <summary>
            /// Numbered from 0 in declaration order, so THREE_D is 0 and APP is 1. AnalyticsItemWeb
            /// reports APP's label unless a feature parameter overrides it.
            /// </summary>
            THREE_D,
            APP,
            BOOK,
            BOOKMARK,
            DT2Z,
            HIGHLIGHT,
            IMPORTANT,
            INFODIALOG,
            JOURNAL,
            PAGE,
            QUIZME,
            SEARCH,
            SMARTLINKS,
            SOCIAL,
            STICKY,
            ZOOM,
            CM,
            FULLSCREEN,
            UGC,
            IDLE,
            INACTIVE,
            GALLERY,
            ONPAGESMARTLINKS,
            PEN,
            RICHTEXTEDIT,
            FLASHCARDS,
            TELLFRIENDS,
            MARKETING,
            CHAPTER,
            CARD,
            INTERNAL,
            /// <summary>
            /// COUNT sits in the middle: ADVANCED_SEARCH, EVVEZO_ME and MANAGE_SHARING follow it,
            /// so COUNT is not an upper bound for valid features.
            /// </summary>
            COUNT,
            /// <summary>
            /// Each of these three has its own label in GetAnalyticsFeatureType, unlike COUNT just
            /// before them.
            /// </summary>
            ADVANCED_SEARCH,
            EVVEZO_ME,
            MANAGE_SHARING,
        }

        //NOTE: Please do not change the namespace. Thanks!
        public enum ANALYTICS_ERROR_TYPE
        {
            /// <summary>
            /// Only NOCONNECTION gets a label; the COUNT member maps to an empty string.
            /// </summary>
            ANALYTICS_ERROR_NOCONNECTION,
            ANALYTICS_ERROR_COUNT
        }

        // Actions //

        public static string GetAnalyticsItemType(AnalyticsDefs.ITEM_TYPE itemtype)
        {
            // Starts empty, so a value matched by no case, such as 0 or a cast number above 3,
            // returns an empty string and the record gets an empty analyticsType.
            string typeString = "";
            switch (itemtype)
            {
                case ITEM_TYPE.ACTION:
                    typeString = "Action";
                    break;
                case ITEM_TYPE.SESSION:
                    typeString = "Session";
                    break;
                case ITEM_TYPE.ERROR:
                    typeString = "Error";
                    break;
            }
            return typeString;
        }

        public static string GetAnalyticsActionType(AnalyticsDefs.ACTION_TYPE actiontype)
        {
            // Each member before COUNT has its own case. The result is the capitalised form
            // written as the action value; for example, GOTO gives Goto.
            string typeString = "";
            switch (actiontype)
            {
                case ACTION_TYPE.OPEN:
                    typeString = "Open";
                    break;

                case ACTION_TYPE.CLOSE:
                    typeString = "Close";
                    break;

                case ACTION_TYPE.FLIP:
                    typeString = "Flip";
                    break;

                case ACTION_TYPE.CREATE:
                    typeString = "Create";
                    break;

                case ACTION_TYPE.DELETE:
                    typeString = "Delete";
                    break;

                case ACTION_TYPE.UPDATE:
                    typeString = "Update";
                    break;

                case ACTION_TYPE.GET:
                    typeString = "Get";
                    break;

                case ACTION_TYPE.LOOKUP:
                    typeString = "Lookup";
                    break;

                case ACTION_TYPE.START:
                    typeString = "Start";
                    break;

                case ACTION_TYPE.STOP:
                    typeString = "Stop";
                    break;

                case ACTION_TYPE.ERROR:
                    typeString = "Error";
                    break;

                case ACTION_TYPE.ADD:
                    typeString = "Add";
                    break;

                case ACTION_TYPE.REMOVE:
                    typeString = "Remove";
                    break;

                case ACTION_TYPE.SHOW:
                    typeString = "Show";
                    break;

                case ACTION_TYPE.HIDE:
                    typeString = "Hide";
                    break;

                case ACTION_TYPE.CANCEL:
                    typeString = "Cancel";
                    break;

                case ACTION_TYPE.DISMISS:
                    typeString = "Dismiss";
                    break;

                case ACTION_TYPE.MARK:
                    typeString = "Mark";
                    break;

                case ACTION_TYPE.UNMARK:
                    typeString = "Unmark";
                    break;

                case ACTION_TYPE.ACTIVE:
                    typeString = "Active";
                    break;

                case ACTION_TYPE.INACTIVE:
                    typeString = "Inactive";
                    break;

                case ACTION_TYPE.GOTO:
                    typeString = "Goto";
                    break;

                case ACTION_TYPE.TOGGLE:
                    typeString = "Toggle";
                    break;

                case ACTION_TYPE.POST:
                    typeString = "Post";
                    break;

                case ACTION_TYPE.LOGIN:
                    typeString = "Login";
                    break;

                case ACTION_TYPE.LOGOUT:
                    typeString = "Logout";
                    break;

                case ACTION_TYPE.FINISH:
                    typeString = "Finish";
                    break;

                case ACTION_TYPE.RESET:
                    typeString = "Reset";
                    break;

                // COUNT is a bound, not an action, so it gets an empty label; AnalyticsItemAction
                // also leaves it out entirely.
                case ACTION_TYPE.COUNT:
                    typeString = "";
                    break;

                // TAP is matched after COUNT here, but its value 28 is still below COUNT, so
                // AnalyticsItemAction does write it.
                case ACTION_TYPE.TAP:
                    typeString = "Tap";
                    break;
            }
            return typeString;
        }

        // App or Sessions //

        public static string GetAnalyticsSessionType(AnalyticsDefs.SESSION_TYPE sessiontype)
        {
            // The output keys differ in form from the enum names: THREE_D becomes "3DSession", and
            // INACTIVE, BOOKGALLERY and EVVEZO_ME have no "Session" suffix. Unmatched values
            // give an empty string.
            string typeString = "";
            // The resulting string is used as the sessionType value in open and close records, and
            // also as a JSON key in AnalyticsItemSession.SerializeSessionInfo.
            switch (sessiontype)
            {
                case SESSION_TYPE.APP:
                    typeString = "appSession";
                    break;

                case SESSION_TYPE.CM:
                    typeString = "cmSession";
                    break;

                case SESSION_TYPE.BOOK:
                    typeString = "bookSession";
                    break;

                case SESSION_TYPE.PAGE:
                    typeString = "pageSession";
                    break;

                case SESSION_TYPE.QUIZME:
                    typeString = "quizMeSession";
                    break;

                case SESSION_TYPE.JOURNAL:
                    typeString = "journalSession";
                    break;

                case SESSION_TYPE.IDLE:
                    typeString = "idleSession";
                    break;

                case SESSION_TYPE.DT2Z:
                    typeString = "dt2zSession";
                    break;

                case SESSION_TYPE.THREE_D:
                    typeString = "3DSession";
                    break;

                case SESSION_TYPE.FULL_SCREEN:
                    typeString = "fullScreenSession";
                    break;

                case SESSION_TYPE.INACTIVE:
                    typeString = "inactive";
                    break;

                case SESSION_TYPE.BOOKGALLERY:
                    typeString = "bookGallery";
                    break;

                case SESSION_TYPE.PEN:
                    typeString = "penSession";
                    break;

                case SESSION_TYPE.FLASHCARDS:
                    typeString = "flashcardSession";
                    break;

                case SESSION_TYPE.TELLFRIENDS:
                    typeString = "tellfriendsSession";
                    break;

                case SESSION_TYPE.CHAPTER:
                    typeString = "chapterSession";
                    break;

                case SESSION_TYPE.CARD:
                    typeString = "cardSession";
                    break;

                case SESSION_TYPE.TAP2ZOOM:
                    typeString = "tap2zoomSession";
                    break;

                case SESSION_TYPE.EVVEZO_ME:
                    typeString = "evvezoMe";
                    break;
            }
            return typeString;
        }

        // Apps //

        public static string GetAnalyticsAppType(AnalyticsDefs.APP_TYPE apptype)
        {
            // Labels cannot be derived from member names: TEXTBOOK and TEXTBOOKINTERNATIONAL are
            // written in plural form, and CM is written as ContentManager.
            string typeString = "";
            switch (apptype)
            {
                case APP_TYPE.BOOKREADER:
                    typeString = "BookReader";
                    break;

                case APP_TYPE.JOURNAL:
                    typeString = "Journal";
                    break;

                case APP_TYPE.TEXTBOOK:
                    typeString = "Textbooks";
                    break;

                case APP_TYPE.TEXTBOOKINTERNATIONAL:
                    typeString = "TextbooksInternational";
                    break;

                case APP_TYPE.CM:
                    typeString = "ContentManager";
                    break;

                case APP_TYPE.FLASHCARDS:
                    typeString = "Flashcards";
                    break;

                case APP_TYPE.STORE:
                    typeString = "Store";
                    break;

                case APP_TYPE.WEB:
                    typeString = "Web";
                    break;

                // COUNT gives an empty string, while WEB, declared after COUNT, still has its own
                // label, Web.
                case APP_TYPE.COUNT:
                    typeString = "";
                    break;
            }
            return typeString;
        }

        // Features //

        public static string GetAnalyticsFeatureType(FEATURE_TYPE featureType)
        {
            // Several labels differ from the member names: APP gives Application, DT2Z gives
            // DoubleTap and THREE_D gives 3D.
            string typeString = "";
            switch (featureType)
            {
                case FEATURE_TYPE.THREE_D:
                    typeString = "3D";
                    break;
                case FEATURE_TYPE.APP:
                    typeString = "Application";
                    break;
                case FEATURE_TYPE.BOOK:
                    typeString = "Book";
                    break;
                case FEATURE_TYPE.BOOKMARK:
                    typeString = "Bookmark";
                    break;
                case FEATURE_TYPE.DT2Z:
                    typeString = "DoubleTap";
                    break;
                case FEATURE_TYPE.HIGHLIGHT:
                    typeString = "Highlight";
                    break;
                case FEATURE_TYPE.IMPORTANT:
                    typeString = "Important";
                    break;
                case FEATURE_TYPE.INFODIALOG:
                    typeString = "InfoDialog";
                    break;
                case FEATURE_TYPE.JOURNAL:
                    typeString = "Journal";
                    break;
                case FEATURE_TYPE.PAGE:
                    typeString = "Page";
                    break;
                case FEATURE_TYPE.QUIZME:
                    typeString = "QuizMe";
                    break;
                case FEATURE_TYPE.SEARCH:
                    typeString = "Search";
                    break;
                case FEATURE_TYPE.SMARTLINKS:
                    typeString = "SmartLinks";
                    break;
                case FEATURE_TYPE.SOCIAL:
                    typeString = "Social";
                    break;
                case FEATURE_TYPE.STICKY:
                    typeString = "Sticky";
                    break;
                case FEATURE_TYPE.ZOOM:
                    typeString = "Zoom";
                    break;
                case FEATURE_TYPE.CM:
                    typeString = "ContentManager";
                    break;
                case FEATURE_TYPE.FULLSCREEN:
                    typeString = "Fullscreen";
                    break;
                case FEATURE_TYPE.UGC:
                    typeString = "UGC";
                    break;
                case FEATURE_TYPE.IDLE:
                    typeString = "Idle";
                    break;
                case FEATURE_TYPE.INACTIVE:
                    typeString = "Inactive";
                    break;
                case FEATURE_TYPE.GALLERY:
                    typeString = "Gallery";
                    break;
                case FEATURE_TYPE.ONPAGESMARTLINKS:
                    typeString = "OnPageSmartLinks";
                    break;
                case FEATURE_TYPE.PEN:
                    typeString = "Pen";
                    break;
                case FEATURE_TYPE.RICHTEXTEDIT:
                    typeString = "RichTextEdit";
                    break;
                case FEATURE_TYPE.FLASHCARDS:
                    typeString = "Flashcards";
                    break;
                case FEATURE_TYPE.TELLFRIENDS:
                    typeString = "TellFriends";
                    break;
                case FEATURE_TYPE.MARKETING:
                    typeString = "Marketing";
                    break;
                case FEATURE_TYPE.CHAPTER:
                    typeString = "Chapter";
                    break;
                case FEATURE_TYPE.CARD:
                    typeString = "Card";
                    break;
                // INTERNAL shares the empty label with COUNT, so an item with this feature is
                // written with an empty feature value.
                case FEATURE_TYPE.INTERNAL:
                    typeString = "";
                    break;
                case FEATURE_TYPE.COUNT:
                    typeString = "";
                    break;
                case FEATURE_TYPE.ADVANCED_SEARCH:
                    typeString = "AdvancedSearch";
                    break;
                case FEATURE_TYPE.EVVEZO_ME:
                    typeString = "EvvezoMe";
                    break;
                case FEATURE_TYPE.MANAGE_SHARING:
                    typeString = "ManageSharing";
                    break;
            }
            return typeString;
        }

        // Errors //

        public static string GetAnalyticsErrorType(AnalyticsDefs.ANALYTICS_ERROR_TYPE errorType)
        {
            // Maps to the short form without the ANALYTICS_ERROR prefix. AnalyticsItemError takes
            // a plain integer id rather than this enum.
            string typeString = "";
            switch (errorType)
            {
                case ANALYTICS_ERROR_TYPE.ANALYTICS_ERROR_NOCONNECTION:
                    typeString = "NoConnection";
                    break;
                case ANALYTICS_ERROR_TYPE.ANALYTICS_ERROR_COUNT:
                    typeString = "";
                    break;
            }
            return typeString;
        }

        // Flash Card constants
        public enum FlashCardsMode
        {
            /// <summary>
            /// The EnumStringValue attributes attach a text label to each member, held separately
            /// from the member name.
            /// </summary>
            [EnumStringValue("Normal")]
            Normal,
        }

        /// <summary>
        /// Normal here and FlashCardsMode.Normal carry the same label but belong to distinct enum
        /// types.
        /// </summary>
        public enum FlashCardsViewMode
        {
            [EnumStringValue("Terms")]
            Terms,

            [EnumStringValue("Defs")]
            Defs,

            [EnumStringValue("Grid")]
            Grid,

            [EnumStringValue("Normal")]
            Normal
        }

        /// <summary>
        /// ContentManager and BookReader match the labels that GetAnalyticsAppType gives
        /// APP_TYPE.CM and APP_TYPE.BOOKREADER.
        /// </summary>
        public enum FlashCardsReferrer
        {
            [EnumStringValue("BookReader")]
            BookReader,

            [EnumStringValue("ContentManager")]
            ContentManager,

            [EnumStringValue("Book")]
            Book,

            [EnumStringValue("Read")]
            Read
        }

        /// <summary>
        /// The label is a full phrase rather than a single token.
        /// </summary>
        public enum SearchType
        {
            [EnumStringValue("Mine, All Highlights & Notes")]
            MineAllHighlightAndNotes
        }

        public enum SearchTarget
        {
            [EnumStringValue("Book ,")]
            Book
        }

        /// <summary>
        /// Each of the four search enums holds exactly one member.
        /// </summary>
        public enum SearchDocumentType
        {
            [EnumStringValue("Textbook")]
            Textbook
        }

        public enum SearchMediaType
        {
            [EnumStringValue("Text")]
            Text,
        }
    }
}

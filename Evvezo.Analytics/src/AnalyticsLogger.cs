/*
 * Builds analytics records for the reader, flashcards, journal and content-manager screens and
 * hands each one to the shared logger exposed as AnalyticsLoggerFactory.Logger. There are two
 * kinds of record. Sessions are AnalyticsItemSession objects opened with Logger.Push and closed by
 * a matching Pop method that passes only the same SESSION_TYPE. Actions are AnalyticsItemAction
 * objects, plus one AnalyticsItemWeb, sent once with Logger.Log. Every method builds a new item
 * from a session or action type, an APP_TYPE and a FEATURE_TYPE, adds Subfeature, Details and
 * string properties, then awaits the logger. The class keeps no state of its own, so callers must
 * pair each Push with its Pop.
 */
using Evvezo.Analytics;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
namespace Evvezo.Analytics
{
    /// <summary>
    /// Stateless static facade: each method builds one item and forwards it, so adding an event
    /// means copying the pattern of building the item, setting its properties, then making one
    /// awaited call to Push or Log. Property keys are plain string literals and differ between
    /// methods that carry similar data (prodId against productId, cardId for a termId), so the
    /// exact spelling matters to whatever reads the logged items.
    /// </summary>
    public class AnalyticsLogger
    {
        /// <summary>
        /// Opens the top-level app session; the international flag only switches the APP_TYPE
        /// between TEXTBOOK and TEXTBOOKINTERNATIONAL, while the session and feature types stay
        /// APP. For example, true records APP/TEXTBOOKINTERNATIONAL/APP. Close it with
        /// PopTextbooksAppSession.
        /// </summary>
        public static async Task PushTextbooksAppSession(bool international)
        {
            if (!international)
            {
                AnalyticsItemSession analyticsItemSession = new AnalyticsItemSession(AnalyticsDefs.SESSION_TYPE.APP, AnalyticsDefs.APP_TYPE.TEXTBOOK, AnalyticsDefs.FEATURE_TYPE.APP);
                await AnalyticsLoggerFactory.Logger.Push(analyticsItemSession);
            }
            else
            {
                AnalyticsItemSession analyticsItemSession2 = new AnalyticsItemSession(AnalyticsDefs.SESSION_TYPE.APP, AnalyticsDefs.APP_TYPE.TEXTBOOKINTERNATIONAL, AnalyticsDefs.FEATURE_TYPE.APP);
                await AnalyticsLoggerFactory.Logger.Push(analyticsItemSession2);
            }
        }
        /// <summary>
        /// Closes the APP session by passing its SESSION_TYPE alone, so it does not depend on
        /// whether the international or the domestic variant was pushed.
        /// </summary>
        public static async Task PopTextbooksAppSession()
        {
            await AnalyticsLoggerFactory.Logger.Pop(AnalyticsDefs.SESSION_TYPE.APP);
        }
        /// <summary>
        /// Opens a content-manager session with CM as session, app and feature type; subFeature is
        /// copied unchanged into Subfeature, null included, since nothing here checks it.
        /// </summary>
        public static async Task PushContentManagerAppSession(string subFeature)
        {
            AnalyticsItemSession analyticsItemSession = new AnalyticsItemSession(AnalyticsDefs.SESSION_TYPE.CM, AnalyticsDefs.APP_TYPE.CM, AnalyticsDefs.FEATURE_TYPE.CM);
            analyticsItemSession.Subfeature = subFeature;
            await AnalyticsLoggerFactory.Logger.Push(analyticsItemSession);
        }
        /// <summary>
        /// Pairs with PushContentManagerAppSession through SESSION_TYPE.CM.
        /// </summary>
        public static async Task PopContentManagerAppSession()
        {
            await AnalyticsLoggerFactory.Logger.Pop(AnalyticsDefs.SESSION_TYPE.CM);
        }
        /// <summary>
        /// Opens a BOOK session for one product; productId is stored under the key "prodId" and
        /// subfeature goes into Subfeature, neither one checked here.
        /// </summary>
        public static async Task PushBookReaderAppSession(string productId, string subfeature)
        {
            AnalyticsItemSession analyticsItemSession = new AnalyticsItemSession(AnalyticsDefs.SESSION_TYPE.BOOK, AnalyticsDefs.APP_TYPE.BOOKREADER, AnalyticsDefs.FEATURE_TYPE.BOOK);
            analyticsItemSession.Subfeature = subfeature;
            analyticsItemSession.AddProperty("prodId", productId);
            await AnalyticsLoggerFactory.Logger.Push(analyticsItemSession);
        }
        /// <summary>
        /// Pairs with PushBookReaderAppSession through SESSION_TYPE.BOOK.
        /// </summary>
        public static async Task PopBookReaderAppSession()
        {
            await AnalyticsLoggerFactory.Logger.Pop(AnalyticsDefs.SESSION_TYPE.BOOK);
        }
        /// <summary>
        /// Opens a PAGE session under the BOOKREADER app. The page number is stored as text through
        /// int.ToString, so page 12 becomes "12", and the chapter name is stored under "chapter".
        /// The productId argument is not added to the item.
        /// </summary>
        public static async Task PushPageSession(string productId, int pageNumber, string chapterName)
        {
            AnalyticsItemSession analyticsItemSession = new AnalyticsItemSession(AnalyticsDefs.SESSION_TYPE.PAGE, AnalyticsDefs.APP_TYPE.BOOKREADER, AnalyticsDefs.FEATURE_TYPE.PAGE);
            analyticsItemSession.AddProperty("pageNo", pageNumber.ToString());
            analyticsItemSession.AddProperty("chapter", chapterName);
            await AnalyticsLoggerFactory.Logger.Push(analyticsItemSession);
        }
        /// <summary>
        /// Pairs with PushPageSession through SESSION_TYPE.PAGE.
        /// </summary>
        public static async Task PopPageSession()
        {
            await AnalyticsLoggerFactory.Logger.Pop(AnalyticsDefs.SESSION_TYPE.PAGE);
        }
        /// <summary>
        /// Opens a BOOKGALLERY session. The "referrer" property is added only when
        /// gallerybuttonPressed is true, so with the default false the item carries no referrer key
        /// at all rather than an empty one.
        /// </summary>
        public static async Task PushGallerySession(bool gallerybuttonPressed = false)
        {
            AnalyticsItemSession analyticsItemSession = new AnalyticsItemSession(AnalyticsDefs.SESSION_TYPE.BOOKGALLERY, AnalyticsDefs.APP_TYPE.BOOKREADER, AnalyticsDefs.FEATURE_TYPE.GALLERY);
            if (gallerybuttonPressed)
            {
                analyticsItemSession.AddProperty("referrer", "GalleryViewButton");
            }
            await AnalyticsLoggerFactory.Logger.Push(analyticsItemSession);
        }
        /// <summary>
        /// Pairs with PushGallerySession through SESSION_TYPE.BOOKGALLERY.
        /// </summary>
        public static async Task PopGallerySession()
        {
            await AnalyticsLoggerFactory.Logger.Pop(AnalyticsDefs.SESSION_TYPE.BOOKGALLERY);
        }
        /// <summary>
        /// Opens an IDLE session that carries no properties; it is tagged with APP_TYPE.TEXTBOOK,
        /// unlike the inactive session below, which uses BOOKREADER.
        /// </summary>
        public static async Task PushIdleSession()
        {
            AnalyticsItemSession analyticsItemSession = new AnalyticsItemSession(AnalyticsDefs.SESSION_TYPE.IDLE, AnalyticsDefs.APP_TYPE.TEXTBOOK, AnalyticsDefs.FEATURE_TYPE.IDLE);
            await AnalyticsLoggerFactory.Logger.Push(analyticsItemSession);
        }
        /// <summary>
        /// Pairs with PushIdleSession through SESSION_TYPE.IDLE.
        /// </summary>
        public static async Task PopIdleSession()
        {
            await AnalyticsLoggerFactory.Logger.Pop(AnalyticsDefs.SESSION_TYPE.IDLE);
        }
        /// <summary>
        /// Opens an INACTIVE session under the BOOKREADER app type; it carries no properties.
        /// </summary>
        public static async Task PushInactiveSession()
        {
            AnalyticsItemSession analyticsItemSession = new AnalyticsItemSession(AnalyticsDefs.SESSION_TYPE.INACTIVE, AnalyticsDefs.APP_TYPE.BOOKREADER, AnalyticsDefs.FEATURE_TYPE.INACTIVE);
            await AnalyticsLoggerFactory.Logger.Push(analyticsItemSession);
        }
        /// <summary>
        /// Pairs with PushInactiveSession through SESSION_TYPE.INACTIVE.
        /// </summary>
        public static async Task PopInactiveSession()
        {
            await AnalyticsLoggerFactory.Logger.Pop(AnalyticsDefs.SESSION_TYPE.INACTIVE);
        }
        /// <summary>
        /// Opens the FLASHCARDS session. The referrer and viewMode enums are turned into text
        /// through Misc.EnumStringValue.GetStringValue rather than ToString. The "mode" property is
        /// always the string for FlashCardsMode.Normal, whatever the caller passes.
        /// </summary>
        public static async Task PushFlashCardsSession(AnalyticsDefs.FlashCardsReferrer referrer, string prodId, AnalyticsDefs.FlashCardsViewMode viewMode)
        {
            AnalyticsItemSession analyticsItemSession = new AnalyticsItemSession(AnalyticsDefs.SESSION_TYPE.FLASHCARDS, AnalyticsDefs.APP_TYPE.FLASHCARDS, AnalyticsDefs.FEATURE_TYPE.FLASHCARDS);
            analyticsItemSession.AddProperty("referrer", Misc.EnumStringValue.GetStringValue(referrer));
            analyticsItemSession.AddProperty("prodId", prodId);
            analyticsItemSession.AddProperty("viewMode", Misc.EnumStringValue.GetStringValue(viewMode));
            // Mode is fixed to Normal here; no parameter controls it.
            analyticsItemSession.AddProperty("mode", Misc.EnumStringValue.GetStringValue(AnalyticsDefs.FlashCardsMode.Normal));
            await AnalyticsLoggerFactory.Logger.Push(analyticsItemSession);
        }
        /// <summary>
        /// Pairs with PushFlashCardsSession through SESSION_TYPE.FLASHCARDS.
        /// </summary>
        public static async Task PopFlashCardsSession()
        {
            await AnalyticsLoggerFactory.Logger.Pop(AnalyticsDefs.SESSION_TYPE.FLASHCARDS);
        }
        /// <summary>
        /// Opens a CHAPTER session inside flashcards. All five values arrive already as strings and
        /// are stored as given, so the caller decides their formatting, for example termCount "25"
        /// rather than a number.
        /// </summary>
        public static async Task PushChapterSession(string chapterIndex, string termCount, string sectionLabel, string sectionNumber, string firstPageNumForChap)
        {
            AnalyticsItemSession analyticsItemSession = new AnalyticsItemSession(AnalyticsDefs.SESSION_TYPE.CHAPTER, AnalyticsDefs.APP_TYPE.FLASHCARDS, AnalyticsDefs.FEATURE_TYPE.CHAPTER);
            analyticsItemSession.AddProperty("chapterIndex", chapterIndex);
            analyticsItemSession.AddProperty("termCount", termCount);
            analyticsItemSession.AddProperty("sectionLabel", sectionLabel);
            analyticsItemSession.AddProperty("sectionNumber", sectionNumber);
            analyticsItemSession.AddProperty("firstPageNumForChap", firstPageNumForChap);
            await AnalyticsLoggerFactory.Logger.Push(analyticsItemSession);
        }
        /// <summary>
        /// Pairs with PushChapterSession through SESSION_TYPE.CHAPTER.
        /// </summary>
        public static async Task PopChapterSession()
        {
            await AnalyticsLoggerFactory.Logger.Pop(AnalyticsDefs.SESSION_TYPE.CHAPTER);
        }
        /// <summary>
        /// Opens a CARD session; termId is stored under "cardId", the same key
        /// LogFlashcardsRateCardAction uses, and the term text goes under "term".
        /// </summary>
        public static async Task PushCardSession(string termId, string term)
        {
            AnalyticsItemSession analyticsItemSession = new AnalyticsItemSession(AnalyticsDefs.SESSION_TYPE.CARD, AnalyticsDefs.APP_TYPE.FLASHCARDS, AnalyticsDefs.FEATURE_TYPE.CARD);
            analyticsItemSession.AddProperty("cardId", termId);
            analyticsItemSession.AddProperty("term", term);
            await AnalyticsLoggerFactory.Logger.Push(analyticsItemSession);
        }
        /// <summary>
        /// Pairs with PushCardSession through SESSION_TYPE.CARD.
        /// </summary>
        public static async Task PopCardSession()
        {
            await AnalyticsLoggerFactory.Logger.Pop(AnalyticsDefs.SESSION_TYPE.CARD);
        }
        /// <summary>
        /// Logs a TOGGLE action with Subfeature "TermDef" and the view mode now shown, turned into
        /// text the same way as in PushFlashCardsSession.
        /// </summary>
        public static async Task LogFlashcardsPressTermOrDefAction(AnalyticsDefs.FlashCardsViewMode viewMode)
        {
            AnalyticsItemAction analyticsItemAction = new AnalyticsItemAction(AnalyticsDefs.ACTION_TYPE.TOGGLE, AnalyticsDefs.APP_TYPE.FLASHCARDS, AnalyticsDefs.FEATURE_TYPE.FLASHCARDS);
            analyticsItemAction.Subfeature = "TermDef";
            analyticsItemAction.AddProperty("viewMode", Misc.EnumStringValue.GetStringValue(viewMode));
            await AnalyticsLoggerFactory.Logger.Log(analyticsItemAction);
        }
        /// <summary>
        /// Logs a RESET action on the flashcards feature; Subfeature is the literal text "(null)",
        /// not a null reference.
        /// </summary>
        public static async Task LogFlashcardsPressResetAction()
        {
            AnalyticsItemAction analyticsItemAction = new AnalyticsItemAction(AnalyticsDefs.ACTION_TYPE.RESET, AnalyticsDefs.APP_TYPE.FLASHCARDS, AnalyticsDefs.FEATURE_TYPE.FLASHCARDS);
            analyticsItemAction.Subfeature = "(null)";
            await AnalyticsLoggerFactory.Logger.Log(analyticsItemAction);
        }
        /// <summary>
        /// Logs a FINISH action against FEATURE_TYPE.CHAPTER, not FLASHCARDS, with the literal
        /// "(null)" as Subfeature.
        /// </summary>
        public static async Task LogFlashcardsCompletedStackAction()
        {
            AnalyticsItemAction analyticsItemAction = new AnalyticsItemAction(AnalyticsDefs.ACTION_TYPE.FINISH, AnalyticsDefs.APP_TYPE.FLASHCARDS, AnalyticsDefs.FEATURE_TYPE.CHAPTER);
            analyticsItemAction.Subfeature = "(null)";
            await AnalyticsLoggerFactory.Logger.Log(analyticsItemAction);
        }
        /// <summary>
        /// Logs a MARK action on a card; the rating goes under the capitalised key "Rating" and the
        /// card id under "cardId", both stored as the given strings.
        /// </summary>
        public static async Task LogFlashcardsRateCardAction(string rating, string termId)
        {
            AnalyticsItemAction analyticsItemAction = new AnalyticsItemAction(AnalyticsDefs.ACTION_TYPE.MARK, AnalyticsDefs.APP_TYPE.FLASHCARDS, AnalyticsDefs.FEATURE_TYPE.CARD);
            analyticsItemAction.Subfeature = "(null)";
            analyticsItemAction.AddProperty("Rating", rating);
            analyticsItemAction.AddProperty("cardId", termId);
            await AnalyticsLoggerFactory.Logger.Log(analyticsItemAction);
        }
        /// <summary>
        /// Opens a TAP2ZOOM session but tags it with FEATURE_TYPE.PAGE. It stores the product under
        /// "productId", not "prodId", and the page under "pageNr", so page 7 becomes "7".
        /// </summary>
        public static async Task Push2Tap2ZoomSession(string prodId, int pageNr)
        {
            AnalyticsItemSession analyticsItemSession = new AnalyticsItemSession(AnalyticsDefs.SESSION_TYPE.TAP2ZOOM, AnalyticsDefs.APP_TYPE.BOOKREADER, AnalyticsDefs.FEATURE_TYPE.PAGE);
            analyticsItemSession.AddProperty("productId", prodId);
            analyticsItemSession.AddProperty("pageNr", pageNr.ToString());
            await AnalyticsLoggerFactory.Logger.Push(analyticsItemSession);
        }
        /// <summary>
        /// Pairs with Push2Tap2ZoomSession through SESSION_TYPE.TAP2ZOOM.
        /// </summary>
        public static async Task Pop2Tap2ZoomSession()
        {
            await AnalyticsLoggerFactory.Logger.Pop(AnalyticsDefs.SESSION_TYPE.TAP2ZOOM);
        }
        /// <summary>
        /// Opens a DT2Z session with the same "productId" and "pageNr" keys as Push2Tap2ZoomSession
        /// and its own DT2Z feature type.
        /// </summary>
        public static async Task PushDoubleTap2ZoomSession(string prodId, int pageNr, string guid)
        {
            AnalyticsItemSession analyticsItemSession = new AnalyticsItemSession(AnalyticsDefs.SESSION_TYPE.DT2Z, AnalyticsDefs.APP_TYPE.BOOKREADER, AnalyticsDefs.FEATURE_TYPE.DT2Z);
            analyticsItemSession.AddProperty("productId", prodId);
            analyticsItemSession.AddProperty("pageNr", pageNr.ToString());
            // GUID is added only when the string is neither null nor empty, so "" and null both
            // leave the key out rather than logging a blank value.
            if (!string.IsNullOrEmpty(guid))
            {
                analyticsItemSession.AddProperty("GUID", guid);
            }
            await AnalyticsLoggerFactory.Logger.Push(analyticsItemSession);
        }
        /// <summary>
        /// Pairs with PushDoubleTap2ZoomSession through SESSION_TYPE.DT2Z.
        /// </summary>
        public static async Task PopDoubleTap2ZoomSession()
        {
            await AnalyticsLoggerFactory.Logger.Pop(AnalyticsDefs.SESSION_TYPE.DT2Z);
        }
        /// <summary>
        /// Logs whether a zoomed image was flagged: true sends a MARK action and false an UNMARK
        /// action, both on FEATURE_TYPE.IMPORTANT with Subfeature "image".
        /// </summary>
        public static async Task LogZoomedImage(bool important)
        {
            // The null start is always replaced, since both branches assign an item before
            // Subfeature is set.
            AnalyticsItemAction analyticsItemAction = null;
            if (important)
            {
                analyticsItemAction = new AnalyticsItemAction(AnalyticsDefs.ACTION_TYPE.MARK, AnalyticsDefs.APP_TYPE.BOOKREADER, AnalyticsDefs.FEATURE_TYPE.IMPORTANT);
            }
            else
            {
                analyticsItemAction = new AnalyticsItemAction(AnalyticsDefs.ACTION_TYPE.UNMARK, AnalyticsDefs.APP_TYPE.BOOKREADER, AnalyticsDefs.FEATURE_TYPE.IMPORTANT);
            }
            analyticsItemAction.Subfeature = "image";
            await AnalyticsLoggerFactory.Logger.Log(analyticsItemAction);
        }
        /// <summary>
        /// Logs an advanced-search LOOKUP with fixed Subfeature "book" and Details
        /// "AdvancedSearch", plus five string properties. The searchTarget argument is stored under
        /// the key "searchwithin", and the other four keep keys matching their parameter names.
        /// </summary>
        public static async Task LogFindAction(string queryStr, string documenttype, string mediatype, string highlightsandnotes, string searchTarget)
        {
            AnalyticsItemAction analyticsItemAction = new AnalyticsItemAction(AnalyticsDefs.ACTION_TYPE.LOOKUP, AnalyticsDefs.APP_TYPE.BOOKREADER, AnalyticsDefs.FEATURE_TYPE.ADVANCED_SEARCH);
            analyticsItemAction.Subfeature = "book";
            analyticsItemAction.Details = "AdvancedSearch";
            analyticsItemAction.AddProperty("queryTerm", queryStr);
            analyticsItemAction.AddProperty("documenttype", documenttype);
            analyticsItemAction.AddProperty("mediatype", mediatype);
            analyticsItemAction.AddProperty("highlightsandnotes", highlightsandnotes);
            analyticsItemAction.AddProperty("searchwithin", searchTarget);
            await AnalyticsLoggerFactory.Logger.Log(analyticsItemAction);
        }
        /// <summary>
        /// Logs an in-book phrase search as a LOOKUP on FEATURE_TYPE.SEARCH. The four search
        /// loggers below share that type and are told apart only by Subfeature and Details.
        /// </summary>
        public static async Task LogSearchAction(string queryStr)
        {
            AnalyticsItemAction analyticsItemAction = new AnalyticsItemAction(AnalyticsDefs.ACTION_TYPE.LOOKUP, AnalyticsDefs.APP_TYPE.BOOKREADER, AnalyticsDefs.FEATURE_TYPE.SEARCH);
            analyticsItemAction.Subfeature = "Book";
            analyticsItemAction.Details = "Search for a phrase in book";
            analyticsItemAction.AddProperty("queryTerm", queryStr);
            await AnalyticsLoggerFactory.Logger.Log(analyticsItemAction);
        }
        /// <summary>
        /// Logs a web search LOOKUP with Subfeature "Internet".
        /// </summary>
        public static async Task LogBingSearchAction(string queryStr)
        {
            AnalyticsItemAction analyticsItemAction = new AnalyticsItemAction(AnalyticsDefs.ACTION_TYPE.LOOKUP, AnalyticsDefs.APP_TYPE.BOOKREADER, AnalyticsDefs.FEATURE_TYPE.SEARCH);
            analyticsItemAction.Subfeature = "Internet";
            analyticsItemAction.Details = "Search for a phrase in Bing";
            // Only line feeds become spaces, so "a\r\nb" is logged as "a\r b". A null queryStr
            // throws here, and because the method returns Task the exception is carried by that
            // Task rather than thrown at the call. The other search loggers pass the query through
            // unchanged.
            queryStr = queryStr.Replace('\n', ' ');
            analyticsItemAction.AddProperty("queryTerm", queryStr);
            await AnalyticsLoggerFactory.Logger.Log(analyticsItemAction);
        }
        /// <summary>
        /// Logs a wiki lookup with Subfeature "Wiki"; the query is stored as given.
        /// </summary>
        public static async Task LogWikipediaSearchAction(string queryStr)
        {
            AnalyticsItemAction analyticsItemAction = new AnalyticsItemAction(AnalyticsDefs.ACTION_TYPE.LOOKUP, AnalyticsDefs.APP_TYPE.BOOKREADER, AnalyticsDefs.FEATURE_TYPE.SEARCH);
            analyticsItemAction.Subfeature = "Wiki";
            analyticsItemAction.Details = "Search for a phrase in wiki";
            analyticsItemAction.AddProperty("queryTerm", queryStr);
            await AnalyticsLoggerFactory.Logger.Log(analyticsItemAction);
        }
        /// <summary>
        /// Logs a dictionary lookup with Subfeature "Dictionary"; the query is stored as given.
        /// </summary>
        public static async Task LogDictionarySearchAction(string queryStr)
        {
            AnalyticsItemAction analyticsItemAction = new AnalyticsItemAction(AnalyticsDefs.ACTION_TYPE.LOOKUP, AnalyticsDefs.APP_TYPE.BOOKREADER, AnalyticsDefs.FEATURE_TYPE.SEARCH);
            analyticsItemAction.Subfeature = "Dictionary";
            analyticsItemAction.Details = "Dictionary lookup from wordnik";
            analyticsItemAction.AddProperty("queryTerm", queryStr);
            await AnalyticsLoggerFactory.Logger.Log(analyticsItemAction);
        }
        /// <summary>
        /// Logs a GOTO on the PAGE feature whose source is given only by the "referrer" property,
        /// here "Scrubber". The other go-to-page methods differ only in that value, or in
        /// Subfeature for the smart-search case.
        /// </summary>
        public static async Task LogGoToPageFromScrubberAction()
        {
            AnalyticsItemAction analyticsItemAction = new AnalyticsItemAction(AnalyticsDefs.ACTION_TYPE.GOTO, AnalyticsDefs.APP_TYPE.BOOKREADER, AnalyticsDefs.FEATURE_TYPE.PAGE);
            analyticsItemAction.AddProperty("referrer", "Scrubber");
            await AnalyticsLoggerFactory.Logger.Log(analyticsItemAction);
        }
        /// <summary>
        /// Logs bookmark creation; no properties, so it says nothing about which page was marked.
        /// </summary>
        public static async Task LogCreateBookmark()
        {
            AnalyticsItemAction analyticsItemAction = new AnalyticsItemAction(AnalyticsDefs.ACTION_TYPE.CREATE, AnalyticsDefs.APP_TYPE.BOOKREADER, AnalyticsDefs.FEATURE_TYPE.BOOKMARK);
            await AnalyticsLoggerFactory.Logger.Log(analyticsItemAction);
        }
        /// <summary>
        /// GOTO with referrer "ChapterBookmark".
        /// </summary>
        public static async Task LogGoToPageFromChapterBookmark()
        {
            AnalyticsItemAction analyticsItemAction = new AnalyticsItemAction(AnalyticsDefs.ACTION_TYPE.GOTO, AnalyticsDefs.APP_TYPE.BOOKREADER, AnalyticsDefs.FEATURE_TYPE.PAGE);
            analyticsItemAction.AddProperty("referrer", "ChapterBookmark");
            await AnalyticsLoggerFactory.Logger.Log(analyticsItemAction);
        }
        /// <summary>
        /// GOTO with referrer "UserBookmark".
        /// </summary>
        public static async Task LogGoToPageFromUserBookmark()
        {
            AnalyticsItemAction analyticsItemAction = new AnalyticsItemAction(AnalyticsDefs.ACTION_TYPE.GOTO, AnalyticsDefs.APP_TYPE.BOOKREADER, AnalyticsDefs.FEATURE_TYPE.PAGE);
            analyticsItemAction.AddProperty("referrer", "UserBookmark");
            await AnalyticsLoggerFactory.Logger.Log(analyticsItemAction);
        }
        /// <summary>
        /// Logs bookmark deletion as a DELETE action with no properties.
        /// </summary>
        public static async Task LogDeleteBookmark()
        {
            AnalyticsItemAction analyticsItemAction = new AnalyticsItemAction(AnalyticsDefs.ACTION_TYPE.DELETE, AnalyticsDefs.APP_TYPE.BOOKREADER, AnalyticsDefs.FEATURE_TYPE.BOOKMARK);
            await AnalyticsLoggerFactory.Logger.Log(analyticsItemAction);
        }
        /// <summary>
        /// GOTO with referrer "Search".
        /// </summary>
        public static async Task LogGoToPageFromSearchResult()
        {
            AnalyticsItemAction analyticsItemAction = new AnalyticsItemAction(AnalyticsDefs.ACTION_TYPE.GOTO, AnalyticsDefs.APP_TYPE.BOOKREADER, AnalyticsDefs.FEATURE_TYPE.PAGE);
            analyticsItemAction.AddProperty("referrer", "Search");
            await AnalyticsLoggerFactory.Logger.Log(analyticsItemAction);
        }
        /// <summary>
        /// Logs a CREATE on the HIGHLIGHT feature, with its text carried only in Details.
        /// </summary>
        public static async Task LogHighlightCreated()
        {
            AnalyticsItemAction analyticsItemAction = new AnalyticsItemAction(AnalyticsDefs.ACTION_TYPE.CREATE, AnalyticsDefs.APP_TYPE.BOOKREADER, AnalyticsDefs.FEATURE_TYPE.HIGHLIGHT);
            analyticsItemAction.Details = "Highlight Created";
            await AnalyticsLoggerFactory.Logger.Log(analyticsItemAction);
        }
        /// <summary>
        /// Logs a sticky-note UPDATE, with the word count stored as text, so 40 becomes "40".
        /// </summary>
        public static async Task LogUpdateStickyAction(int wordCount)
        {
            AnalyticsItemAction analyticsItemAction = new AnalyticsItemAction(AnalyticsDefs.ACTION_TYPE.UPDATE, AnalyticsDefs.APP_TYPE.BOOKREADER, AnalyticsDefs.FEATURE_TYPE.STICKY);
            analyticsItemAction.AddProperty("wordCount", wordCount.ToString());
            await AnalyticsLoggerFactory.Logger.Log(analyticsItemAction);
        }
        /// <summary>
        /// Sticky notes created on a highlight are marked with Subfeature "Highlight";
        /// LogCreateStickyWithoutHighlight uses "NoHighlight" for the same action.
        /// </summary>
        public static async Task LogCreateStickyWithHighlight()
        {
            AnalyticsItemAction analyticsItemAction = new AnalyticsItemAction(AnalyticsDefs.ACTION_TYPE.CREATE, AnalyticsDefs.APP_TYPE.BOOKREADER, AnalyticsDefs.FEATURE_TYPE.STICKY);
            analyticsItemAction.Subfeature = "Highlight";
            await AnalyticsLoggerFactory.Logger.Log(analyticsItemAction);
        }
        /// <summary>
        /// Maps a numeric highlight colour to the label written into Details, then sets Subfeature
        /// "Color and Labels".
        /// </summary>
        public static async Task LogHighlightColorUpdate(int colorType)
        {
            AnalyticsItemAction analyticsItemAction = new AnalyticsItemAction(AnalyticsDefs.ACTION_TYPE.UPDATE, AnalyticsDefs.APP_TYPE.BOOKREADER, AnalyticsDefs.FEATURE_TYPE.HIGHLIGHT);
            switch (colorType)
            {
                case 1:
                    analyticsItemAction.Details = "Important";
                    break;
                case 2:
                    analyticsItemAction.Details = "For Assignment";
                    break;
                case 3:
                    analyticsItemAction.Details = "Definition";
                    break;
                case 4:
                    analyticsItemAction.Details = "Key Reference";
                    break;
                // Every value other than 1 to 4 falls here, including 0, 5 and negative numbers,
                // so for example colorType 9 is logged as "Needs Clarification" rather than
                // rejected.
                default:
                    analyticsItemAction.Details = "Needs Clarification";
                    break;
            }
            analyticsItemAction.Subfeature = "Color and Labels";
            await AnalyticsLoggerFactory.Logger.Log(analyticsItemAction);
        }
        /// <summary>
        /// Logs a DELETE on the HIGHLIGHT feature with fixed Details text.
        /// </summary>
        public static async Task LogHighlightDeleted()
        {
            AnalyticsItemAction analyticsItemAction = new AnalyticsItemAction(AnalyticsDefs.ACTION_TYPE.DELETE, AnalyticsDefs.APP_TYPE.BOOKREADER, AnalyticsDefs.FEATURE_TYPE.HIGHLIGHT);
            analyticsItemAction.Details = "Highlight Deleted";
            await AnalyticsLoggerFactory.Logger.Log(analyticsItemAction);
        }
        /// <summary>
        /// CREATE on STICKY with Subfeature "NoHighlight".
        /// </summary>
        public static async Task LogCreateStickyWithoutHighlight()
        {
            AnalyticsItemAction analyticsItemAction = new AnalyticsItemAction(AnalyticsDefs.ACTION_TYPE.CREATE, AnalyticsDefs.APP_TYPE.BOOKREADER, AnalyticsDefs.FEATURE_TYPE.STICKY);
            analyticsItemAction.Subfeature = "NoHighlight";
            await AnalyticsLoggerFactory.Logger.Log(analyticsItemAction);
        }
        /// <summary>
        /// Sets no Subfeature, so this item differs from LogDeleteStickyWithoutHighlight only by
        /// that missing field.
        /// </summary>
        public static async Task LogDeleteStickyWithHighlight()
        {
            AnalyticsItemAction analyticsItemAction = new AnalyticsItemAction(AnalyticsDefs.ACTION_TYPE.DELETE, AnalyticsDefs.APP_TYPE.BOOKREADER, AnalyticsDefs.FEATURE_TYPE.STICKY);
            await AnalyticsLoggerFactory.Logger.Log(analyticsItemAction);
        }
        /// <summary>
        /// DELETE on STICKY with Subfeature "NoHighlight".
        /// </summary>
        public static async Task LogDeleteStickyWithoutHighlight()
        {
            AnalyticsItemAction analyticsItemAction = new AnalyticsItemAction(AnalyticsDefs.ACTION_TYPE.DELETE, AnalyticsDefs.APP_TYPE.BOOKREADER, AnalyticsDefs.FEATURE_TYPE.STICKY);
            analyticsItemAction.Subfeature = "NoHighlight";
            await AnalyticsLoggerFactory.Logger.Log(analyticsItemAction);
        }
        /// <summary>
        /// Logs a SHOW on FEATURE_TYPE.SMARTLINKS with no properties; LogShowSmartlink builds the
        /// same item.
        /// </summary>
        public static async Task LogShowSmartlinksTab()
        {
            AnalyticsItemAction analyticsItemAction = new AnalyticsItemAction(AnalyticsDefs.ACTION_TYPE.SHOW, AnalyticsDefs.APP_TYPE.BOOKREADER, AnalyticsDefs.FEATURE_TYPE.SMARTLINKS);
            await AnalyticsLoggerFactory.Logger.Log(analyticsItemAction);
        }
        /// <summary>
        /// Logs opening a glossary smart link on the page. bool.ToString gives "True" or "False",
        /// and lowering it stores "true" or "false"; the other smart-link loggers use the same
        /// step.
        /// </summary>
        public static async Task LogOpenSmartlinkGlossary(string glossaryTerm, bool isUserCreated)
        {
            AnalyticsItemAction analyticsItemAction = new AnalyticsItemAction(AnalyticsDefs.ACTION_TYPE.OPEN, AnalyticsDefs.APP_TYPE.BOOKREADER, AnalyticsDefs.FEATURE_TYPE.ONPAGESMARTLINKS);
            analyticsItemAction.Subfeature = "Glossary";
            analyticsItemAction.AddProperty("term", glossaryTerm);
            analyticsItemAction.AddProperty("userCreated", isUserCreated.ToString().ToLowerInvariant());
            await AnalyticsLoggerFactory.Logger.Log(analyticsItemAction);
        }
        /// <summary>
        /// Opens a web smart link on the page, storing the URL as given and the lowercased
        /// user-created flag.
        /// </summary>
        public static async Task LogOpenSmartlinkWeb(string url, bool isUserCreated)
        {
            AnalyticsItemAction analyticsItemAction = new AnalyticsItemAction(AnalyticsDefs.ACTION_TYPE.OPEN, AnalyticsDefs.APP_TYPE.BOOKREADER, AnalyticsDefs.FEATURE_TYPE.ONPAGESMARTLINKS);
            analyticsItemAction.Subfeature = "Web";
            analyticsItemAction.AddProperty("url", url);
            analyticsItemAction.AddProperty("userCreated", isUserCreated.ToString().ToLowerInvariant());
            await AnalyticsLoggerFactory.Logger.Log(analyticsItemAction);
        }
        /// <summary>
        /// Same as LogOpenSmartlinkWeb but with Subfeature "assessment".
        /// </summary>
        public static async Task LogOpenSmartlinkAssessment(string url, bool isUserCreated)
        {
            AnalyticsItemAction analyticsItemAction = new AnalyticsItemAction(AnalyticsDefs.ACTION_TYPE.OPEN, AnalyticsDefs.APP_TYPE.BOOKREADER, AnalyticsDefs.FEATURE_TYPE.ONPAGESMARTLINKS);
            analyticsItemAction.Subfeature = "assessment";
            analyticsItemAction.AddProperty("url", url);
            analyticsItemAction.AddProperty("userCreated", isUserCreated.ToString().ToLowerInvariant());
            await AnalyticsLoggerFactory.Logger.Log(analyticsItemAction);
        }
        /// <summary>
        /// Logs opening a video link. The "source" property is "CDN" when isCdnResource is true and
        /// "external" otherwise, so every call records one of those two values.
        /// </summary>
        public static async Task LogOpenSmartlinkVideo(string url, bool isCdnResource, bool isUserCreaded)
        {
            AnalyticsItemAction analyticsItemAction = new AnalyticsItemAction(AnalyticsDefs.ACTION_TYPE.OPEN, AnalyticsDefs.APP_TYPE.BOOKREADER, AnalyticsDefs.FEATURE_TYPE.ONPAGESMARTLINKS);
            analyticsItemAction.Subfeature = "video";
            analyticsItemAction.AddProperty("url", url);
            analyticsItemAction.AddProperty("userCreated", isUserCreaded.ToString().ToLowerInvariant());
            analyticsItemAction.AddProperty("source", isCdnResource ? "CDN" : "external");
            await AnalyticsLoggerFactory.Logger.Log(analyticsItemAction);
        }
        /// <summary>
        /// Same layout as LogOpenSmartlinkVideo with Subfeature "audio".
        /// </summary>
        public static async Task LogOpenSmartlinkAudio(string url, bool isCdnResource, bool isUserCreaded)
        {
            AnalyticsItemAction analyticsItemAction = new AnalyticsItemAction(AnalyticsDefs.ACTION_TYPE.OPEN, AnalyticsDefs.APP_TYPE.BOOKREADER, AnalyticsDefs.FEATURE_TYPE.ONPAGESMARTLINKS);
            analyticsItemAction.Subfeature = "audio";
            analyticsItemAction.AddProperty("url", url);
            analyticsItemAction.AddProperty("userCreated", isUserCreaded.ToString().ToLowerInvariant());
            analyticsItemAction.AddProperty("source", isCdnResource ? "CDN" : "external");
            await AnalyticsLoggerFactory.Logger.Log(analyticsItemAction);
        }
        /// <summary>
        /// Logs opening a 3D smart link; link_id is stored under the key "moleculeIdx".
        /// </summary>
        public static async Task LogOpenSmartlink3D(string link_id)
        {
            AnalyticsItemAction analyticsItemAction = new AnalyticsItemAction(AnalyticsDefs.ACTION_TYPE.OPEN, AnalyticsDefs.APP_TYPE.BOOKREADER, AnalyticsDefs.FEATURE_TYPE.ONPAGESMARTLINKS);
            analyticsItemAction.Subfeature = "3D";
            analyticsItemAction.AddProperty("moleculeIdx", link_id);
            await AnalyticsLoggerFactory.Logger.Log(analyticsItemAction);
        }
        /// <summary>
        /// SHOW on ONPAGESMARTLINKS with Subfeature "Multiple", which separates it from the
        /// single-link SHOW below, since that one uses FEATURE_TYPE.SMARTLINKS.
        /// </summary>
        public static async Task LogShowMultipleSmarlinks()
        {
            AnalyticsItemAction analyticsItemAction = new AnalyticsItemAction(AnalyticsDefs.ACTION_TYPE.SHOW, AnalyticsDefs.APP_TYPE.BOOKREADER, AnalyticsDefs.FEATURE_TYPE.ONPAGESMARTLINKS);
            analyticsItemAction.Subfeature = "Multiple";
            await AnalyticsLoggerFactory.Logger.Log(analyticsItemAction);
        }
        public static async Task LogShowSmartlink()
        {
            AnalyticsItemAction analyticsItemAction = new AnalyticsItemAction(AnalyticsDefs.ACTION_TYPE.SHOW, AnalyticsDefs.APP_TYPE.BOOKREADER, AnalyticsDefs.FEATURE_TYPE.SMARTLINKS);
            await AnalyticsLoggerFactory.Logger.Log(analyticsItemAction);
        }
        /// <summary>
        /// OPEN and CLOSE actions on the ZOOM feature with no properties; the two methods differ
        /// only in action type.
        /// </summary>
        public static async Task LogOpenZoom()
        {
            AnalyticsItemAction analyticsItemAction = new AnalyticsItemAction(AnalyticsDefs.ACTION_TYPE.OPEN, AnalyticsDefs.APP_TYPE.BOOKREADER, AnalyticsDefs.FEATURE_TYPE.ZOOM);
            await AnalyticsLoggerFactory.Logger.Log(analyticsItemAction);
        }
        public static async Task LogCloseZoom()
        {
            AnalyticsItemAction analyticsItemAction = new AnalyticsItemAction(AnalyticsDefs.ACTION_TYPE.CLOSE, AnalyticsDefs.APP_TYPE.BOOKREADER, AnalyticsDefs.FEATURE_TYPE.ZOOM);
            await AnalyticsLoggerFactory.Logger.Log(analyticsItemAction);
        }
        /// <summary>
        /// Builds the only AnalyticsItemWeb in the class, from the query dictionary alone, and
        /// sends it through Log like the action items.
        /// </summary>
        public static async Task LogWebViewUrl(string uriString, Dictionary<string, string> queryDictionary)
        {
            AnalyticsItemWeb analyticsItemWeb = new AnalyticsItemWeb(queryDictionary);
            await AnalyticsLoggerFactory.Logger.Log(analyticsItemWeb);
        }
        /// <summary>
        /// Declared async void, so callers cannot await it or observe when Log finishes, and an
        /// exception from Log is not returned to them. The smart-link and journal methods below
        /// share this signature.
        /// </summary>
        public static async void LogGoToPageFromInternalSmartLink(string destPageNo, bool isUserCreated)
        {
            AnalyticsItemAction analyticsItemAction = new AnalyticsItemAction(AnalyticsDefs.ACTION_TYPE.OPEN, AnalyticsDefs.APP_TYPE.BOOKREADER, AnalyticsDefs.FEATURE_TYPE.SMARTLINKS);
            analyticsItemAction.Subfeature = "internalLink";
            analyticsItemAction.AddProperty("userCreated", isUserCreated.ToString().ToLowerInvariant());
            analyticsItemAction.AddProperty("destPageNo", destPageNo);
            await AnalyticsLoggerFactory.Logger.Log(analyticsItemAction);
        }
        /// <summary>
        /// Logs opening an external smart link; the URL is added before Subfeature is set, and with
        /// the code shown that order has no visible effect.
        /// </summary>
        public static async void LogGoToExternalSmartLink(string url, bool isUserCreated)
        {
            AnalyticsItemAction analyticsItemAction = new AnalyticsItemAction(AnalyticsDefs.ACTION_TYPE.OPEN, AnalyticsDefs.APP_TYPE.BOOKREADER, AnalyticsDefs.FEATURE_TYPE.SMARTLINKS);
            analyticsItemAction.AddProperty("url", url);
            analyticsItemAction.Subfeature = "externalLink";
            analyticsItemAction.AddProperty("userCreated", isUserCreated.ToString().ToLowerInvariant());
            await AnalyticsLoggerFactory.Logger.Log(analyticsItemAction);
        }
        /// <summary>
        /// GOTO on PAGE marked by Subfeature "SmartSearch" instead of a referrer property.
        /// </summary>
        public static async void LogGoToPageFromSmartLinkSearch()
        {
            AnalyticsItemAction analyticsItemAction = new AnalyticsItemAction(AnalyticsDefs.ACTION_TYPE.GOTO, AnalyticsDefs.APP_TYPE.BOOKREADER, AnalyticsDefs.FEATURE_TYPE.PAGE);
            analyticsItemAction.Subfeature = "SmartSearch";
            await AnalyticsLoggerFactory.Logger.Log(analyticsItemAction);
        }
        /// <summary>
        /// Works through an AnalyticsItem-typed variable, which shows AnalyticsItemAction is
        /// assignable to that type and that Log accepts it there too.
        /// </summary>
        public static async void LogOpenSmartSearchSmartLink(string searchLink, bool isUserCreated)
        {
            AnalyticsItemAction analyticsItemAction = new AnalyticsItemAction(AnalyticsDefs.ACTION_TYPE.OPEN, AnalyticsDefs.APP_TYPE.BOOKREADER, AnalyticsDefs.FEATURE_TYPE.SMARTLINKS);
            analyticsItemAction.Subfeature = "search";
            AnalyticsItem analyticsItem = analyticsItemAction;
            analyticsItem.AddProperty("url", searchLink);
            analyticsItem.AddProperty("userCreated", isUserCreated.ToString().ToLowerInvariant());
            await AnalyticsLoggerFactory.Logger.Log(analyticsItem);
        }
        /// <summary>
        /// Opens a JOURNAL session whose referrer is always "Reader". It stores the product under
        /// "prodId" and the page as text, so page 3 becomes "3".
        /// </summary>
        public static async Task PushJournalSession(string course, string prodId, int page)
        {
            AnalyticsItemSession analyticsItemSession = new AnalyticsItemSession(AnalyticsDefs.SESSION_TYPE.JOURNAL, AnalyticsDefs.APP_TYPE.JOURNAL, AnalyticsDefs.FEATURE_TYPE.JOURNAL);
            analyticsItemSession.AddProperty("referrer", "Reader");
            analyticsItemSession.AddProperty("prodId", prodId);
            analyticsItemSession.AddProperty("course", course);
            analyticsItemSession.AddProperty("page", page.ToString());
            await AnalyticsLoggerFactory.Logger.Push(analyticsItemSession);
        }
        /// <summary>
        /// Pairs with PushJournalSession through SESSION_TYPE.JOURNAL.
        /// </summary>
        public static async Task PopJournalSession()
        {
            await AnalyticsLoggerFactory.Logger.Pop(AnalyticsDefs.SESSION_TYPE.JOURNAL);
        }
        /// <summary>
        /// Logs a jump from a journal thumbnail back into the book as a SHOW on the PAGE feature
        /// under the JOURNAL app type. The referrer is always "Journal".
        /// </summary>
        public static async void LogGoToPageFromJournal(string course, string prodId, int page)
        {
            AnalyticsItemAction analyticsItemAction = new AnalyticsItemAction(AnalyticsDefs.ACTION_TYPE.SHOW, AnalyticsDefs.APP_TYPE.JOURNAL, AnalyticsDefs.FEATURE_TYPE.PAGE);
            analyticsItemAction.Subfeature = "Go to book";
            analyticsItemAction.Details = "Click on thumbnail";
            analyticsItemAction.AddProperty("referrer", "Journal");
            analyticsItemAction.AddProperty("course", course);
            analyticsItemAction.AddProperty("prodId", prodId);
            analyticsItemAction.AddProperty("page", page.ToString());
            await AnalyticsLoggerFactory.Logger.Log(analyticsItemAction);
        }
        /// <summary>
        /// Logs a TAP on MANAGE_SHARING with Subfeature "book"; the item carries no properties.
        /// </summary>
        public static async void LogManageSharing(string prodId, string page, string chapter)
        {
            AnalyticsItemAction analyticsItemAction = new AnalyticsItemAction(AnalyticsDefs.ACTION_TYPE.TAP, AnalyticsDefs.APP_TYPE.BOOKREADER, AnalyticsDefs.FEATURE_TYPE.MANAGE_SHARING);
            analyticsItemAction.Subfeature = "book";
            await AnalyticsLoggerFactory.Logger.Log(analyticsItemAction);
        }
    }
}

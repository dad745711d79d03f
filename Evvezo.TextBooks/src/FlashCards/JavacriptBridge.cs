/*
 * Turns a JSON command string from a web page into a call on the shared flashcard data view model,
 * then pairs the JSON result with the name of the page callback that should receive it.
 * ProcessArguments reads the method, callbackName and jsonData fields and picks a private handler
 * by method name. Each handler converts its string arguments, may log an analytics event, and
 * returns serialized JSON. All handlers share the one DataSource instance, while EscapeJsString
 * works only on its argument.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using Evvezo.Analytics;
using Evvezo.Content.ViewModel;
using Evvezo.DataAccess.BookReader;
using DataViewModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Evvezo.TextBooks.FlashCards
{
    class JavacriptBridge
    {
        /// <summary>
        /// Defaults to the shared FlashCardDataViewModel.Instance, so every bridge reads and
        /// updates the same data unless this field is replaced.
        /// </summary>
        public FlashCardDataViewModel DataSource = FlashCardDataViewModel.Instance;

        public BridgeResponse ProcessArguments(string args)
        {
            // Empty or null input carries no callback name, so the error goes to a fixed default
            // handler name instead.
            if (string.IsNullOrEmpty(args))
                return new BridgeResponse
                {
                    Callback = "__bridgeDefaultErrorHandler",
                    Response = JsonConvert.SerializeObject(new { success = false, message = "No arguments found" })
                };

            // Parsed as dynamic, so a missing field reads as null, while malformed JSON throws
            // from JObject.Parse instead of producing an error response.
            dynamic data = JObject.Parse(args);
            string command = data.method;
            string commandCallback = data.callbackName;
            dynamic commandData = data.jsonData;

            // This preset failure stays in place when the method name matches no case, so an
            // unknown command still answers through the caller's callback.
            var responseJson = JsonConvert.SerializeObject(new { success = false, message = string.Format("Metod [{0}] not found", command) });
            switch (command)
            {
                case "getChaptersForBook":
                    {
                        responseJson = DoGetChapters();
                        break;
                    }
                case "getFlashcards":
                    {
                        string chapterId = commandData.chapterId;
                        responseJson = DoGetFlashCards(chapterId);
                        break;
                    }
                case "updateTermRatings":
                    {
                        // Only the first entry of smartTerms is read and any further entries are
                        // ignored; an empty array throws here.
                        string termName = commandData.smartTerms[0].name;
                        string chapterStartPage = commandData.smartTerms[0].chapterStartPage;
                        string termId = commandData.smartTerms[0].smartTermRating.id;
                        string rating = commandData.smartTerms[0].smartTermRating.rating;
                            
                        responseJson = DoUpdateTermRatings(termId, termName, chapterStartPage, rating);
                        break;
                    }
                case "updateSectionTermRatings":

                    // These fields are read as strings and parsed later with Convert.ToInt32: "12"
                    // becomes 12, a null becomes 0, and non-numeric text throws FormatException.
                    var ratings = commandData.ratingsInfo.chapter;
                    string id = ratings.id;
                    string chapterName = ratings.name;
                    string startPageNumber = ratings.startPageNumber;
                    string endPageNumber = ratings.endPageNumber;

                    responseJson = DoUpdateSectionRatings(id, chapterName, startPageNumber, endPageNumber);
                        break;
                        
            }

            return new BridgeResponse
            {
                Callback = commandCallback,
                Response = responseJson
            };
        }

        private string DoUpdateSectionRatings(string id, string chapterName, string startPageNumber, string endPageNumber)
        {
            var success = DataSource.UpdateSectionRatings(Convert.ToInt32(id), chapterName, Convert.ToInt32(startPageNumber), Convert.ToInt32(endPageNumber));
            return JsonConvert.SerializeObject(new
            {
                success
            });
        }


        private string DoUpdateTermRatings(string termId, string name, string chapterStartPage, string rating)
        {
            // The rating event is logged before the data update, so it is recorded even when the
            // update reports failure.
            AnalyticsLogger.LogFlashcardsRateCardAction(rating, termId);
            
            var success = DataSource.UpdateTermRatings(termId, name, chapterStartPage, rating);
            return JsonConvert.SerializeObject(new
            {
                success
            });
        }

        private string DoGetFlashCards(string chapterId)
        {
            // Chapters are matched by their invariant-culture string Id, ignoring case, so
            // chapterId "7" matches the chapter whose Id is 7.
            var chapterView = DataSource.Fcm.Chapters.FirstOrDefault((ch => ch.Id.ToString(CultureInfo.InvariantCulture).Equals(chapterId, StringComparison.OrdinalIgnoreCase)));
            
            // The analytics session is pushed only for a known chapter, but glossary terms are
            // still requested for any numeric id.
            if(chapterView != null)
            {
                var firstAbsPageForSection = chapterView.FirstAbsPageForSection.ToString(CultureInfo.InvariantCulture);
                var term_count = DataSource.GetTermCountForChapter(Convert.ToInt32(chapterId)).ToString(CultureInfo.InvariantCulture);

                AnalyticsLogger.PushChapterSession(chapterId, term_count, chapterView.ShortLabel, chapterView.SectionTypeNumber, firstAbsPageForSection);
            }

            return DataSource.GetGlossaryTermsForChapter(Convert.ToInt32(chapterId));
        }

        internal static string EscapeJsString(string value)
        {
            var sb = new StringBuilder(value.Length);
            foreach (var c in value)
            {
                switch (c)
                {
                    case '\\': sb.Append("\\\\"); break;
                    case '\'': sb.Append("\\'"); break;
                    case '"': sb.Append("\\\""); break;
                    case '\u2028': sb.Append("\\u2028"); break;
                    case '\u2029': sb.Append("\\u2029"); break;
                    default:
                        if (c < 0x20) sb.AppendFormat("\\u{0:x4}", (int)c);
                        else sb.Append(c);
                        break;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Returns the chapter list JSON from the data model unchanged.
        /// </summary>
        private string DoGetChapters()
        {
            return DataSource.GetChaptersForBook();
        }
    }
}

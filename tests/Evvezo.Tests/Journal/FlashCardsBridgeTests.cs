using global::DataViewModel;
using Evvezo.DataAccess;
using Evvezo.TextBooks.FlashCards;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Evvezo.Tests.Journal
{
    /// <summary>
    /// The flash-card page's requests (as FlashCards/flashcards.html sends them through
    /// webGlobalObject.notify) answered by JavacriptBridge over the book database.
    /// </summary>
    [Collection("Databases")]
    public class FlashCardsBridgeTests
    {
        private static JObject Ask(JavacriptBridge bridge, string method, string callback, object jsonData)
        {
            var response = bridge.ProcessArguments(new JObject { ["method"] = method, ["callbackName"] = callback, ["jsonData"] = JToken.FromObject(jsonData) }.ToString());
            Assert.Equal(callback, response.Callback);
            return JObject.Parse(response.Response);
        }

        [Fact]
        public void PageRequestsServeChaptersAndCardsAndStoreRatings()
        {
            var brs = BookReaderStore.Instance;
            var productId = "979" + Guid.NewGuid().ToString("N").Substring(0, 10);
            int contentId = brs.CreateContentDAO("Chemistry", 1, "PDF", "downloaded", "thumbs", productId, 100, 100, "book", productId);
            int section = brs.CreateContentSectionDAO("Atoms", "ch", "1", contentId, 1);
            brs.CreateContentPageDAO(1, "1", section, 0, 0, 600, 800, 0.5);
            brs.CreateContentPageDAO(2, "2", section, 0, 0, 600, 800, 0.5);
            int ion = brs.CreateGlossaryDAO("ion", 1, 1, productId, 1, 0, 0, null);
            brs.CreateDefinitionDAO(ion, "A charged atom", 1);
            brs.CreateGlossaryPageDAO(ion, 2);
            var chapters = CustomDataStore.Instance.LoadContentSectionDAOsForContentId(contentId).ToList();
            var bridge = new JavacriptBridge();
            bridge.DataSource.Fcm = new FlashCardModel(chapters[0], productId, chapters, "Page 1");
            var cards = new { chapterId = section.ToString() };
            Func<string> status = () => (string)Ask(bridge, "getFlashcards", "onCards", cards)["lstTerms"]["terms"].Single()["itemstatus"]["status"];

            var chapter = Ask(bridge, "getChaptersForBook", "onChapters", new { })["lstChapters"].Single();
            Assert.Equal(section, (int)chapter["id"]);
            var card = Ask(bridge, "getFlashcards", "onCards", cards)["lstTerms"]["terms"].Single();
            Assert.Equal("ion", (string)card["term"]);
            Assert.Equal("Unknown", status());

            var rating = new { smartTerms = new[] { new { name = "ion", chapterStartPage = (string)chapter["chapterstart"], smartTermRating = new { id = (string)card["absstartpage"], rating = "Known" } } } };
            Assert.True((bool)Ask(bridge, "updateTermRatings", "onRated", rating)["success"]);
            Assert.Equal("Known", status());

            var reset = new { ratingsInfo = new { chapter = new { id = section.ToString(), name = "Atoms", startPageNumber = "1", endPageNumber = "2" } } };
            Assert.True((bool)Ask(bridge, "updateSectionTermRatings", "onReset", reset)["success"]);
            Assert.Equal("Unknown", status());
        }

        [Fact]
        public void EmptyOrUnknownRequestsGetAnErrorAnswer()
        {
            var bridge = new JavacriptBridge();
            var empty = bridge.ProcessArguments("");
            Assert.Equal("__bridgeDefaultErrorHandler", empty.Callback);
            Assert.False((bool)JObject.Parse(empty.Response)["success"]);

            var unknown = Ask(bridge, "getQuiz", "onQuiz", new { });
            Assert.False((bool)unknown["success"]);
            Assert.Equal("Metod [getQuiz] not found", (string)unknown["message"]);
        }

        [Fact]
        public void EscapeJsStringKeepsTheAnswerInsideOneQuotedString()
        {
            Assert.Equal(@"it\'s \""a\"" c:\\x\u000a\u2028", JavacriptBridge.EscapeJsString("it's \"a\" c:\\x\n\u2028"));
        }
    }
}

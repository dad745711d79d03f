using global::DataViewModel;
using Evvezo.DataAccess;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Evvezo.Tests.DataViewModel
{
    [Collection("Databases")]
    public class FlashCardDataViewModelTests
    {
        [Fact]
        public void ChaptersTermsAndRatingsRoundTripThroughTheDatabase()
        {
            var brs = BookReaderStore.Instance;
            var productId = "978" + Guid.NewGuid().ToString("N").Substring(0, 10);
            int contentId = brs.CreateContentDAO("Biology", 1, "PDF", "downloaded", "thumbs", productId, 100, 100, "book", productId);
            int section = brs.CreateContentSectionDAO("Cells", "ch", "1", contentId, 1);
            brs.CreateContentPageDAO(1, "1", section, 0, 0, 600, 800, 0.5);
            brs.CreateContentPageDAO(2, "2", section, 0, 0, 600, 800, 0.5);
            int cell = brs.CreateGlossaryDAO("cell", 1, 1, productId, 1, 0, 0, null);
            brs.CreateDefinitionDAO(cell, "The <b>unit</b> of life", 1);
            brs.CreateGlossaryPageDAO(cell, 2);
            int atom = brs.CreateGlossaryDAO("atom", 1, 1, productId, 1, 0, 0, null);
            brs.CreateDefinitionDAO(atom, "Smallest unit of matter", 1);
            brs.CreateGlossaryPageDAO(atom, 1);

            var chapters = CustomDataStore.Instance.LoadContentSectionDAOsForContentId(contentId).ToList();
            var viewModel = FlashCardDataViewModel.Instance;
            viewModel.Fcm = new FlashCardModel(chapters[0], productId, chapters, "Page 1");
            Func<string, string> status = term => (string)JObject.Parse(viewModel.GetGlossaryTermsForChapter(section))["lstTerms"]["terms"]
                .Single(t => (string)t["term"] == term)["itemstatus"]["status"];

            var chapter = JObject.Parse(viewModel.GetChaptersForBook())["lstChapters"].Single();
            Assert.Equal(section, (int)chapter["id"]);
            Assert.Equal(1, (int)chapter["chapterstart"]);
            Assert.Equal(2, (int)chapter["chapterend"]);
            Assert.Equal(2, viewModel.GetTermCountForChapter(section));
            var cellCard = JObject.Parse(viewModel.GetGlossaryTermsForChapter(section))["lstTerms"]["terms"].Single(t => (string)t["term"] == "cell");
            Assert.Equal("The &lt;b&gt;unit&lt;/b&gt; of life", (string)cellCard["description"]);
            Assert.Equal("Unknown", status("cell"));

            Assert.True(viewModel.UpdateTermRatings(cell.ToString(), "cell", "1", "Known"));
            Assert.Equal("Known", status("cell"));
            Assert.True(viewModel.UpdateTermRatings(cell.ToString(), "cell", "1", "Unsure"));
            Assert.Equal("Unsure", status("cell"));
            Assert.Equal("Unknown", status("atom"));

            Assert.True(viewModel.UpdateSectionRatings(section, "Cells", 1, 2));
            Assert.Equal("Unknown", status("cell"));
        }
    }
}

using AppResources.Localized;
using Evvezo.Content.ViewModel;
using Evvezo.Tests.NativeReader;
using Evvezo.Tests.Reader;
using Misc;
using NativeReader;
using Xunit;
using SearchResult = DataViewModel.Model.SearchResult;

namespace Evvezo.Tests.DataViewModel
{
    [Collection("Databases")]
    public class SearchTests
    {
        /// <summary>
        /// SearchViewModel.Search takes its books from AppDataViewModel, whose fields are WPF types;
        /// these are its steps below that: the engine over the books' PDFs, then each hit's chapter
        /// and page label from the database.
        /// </summary>
        [Fact]
        public async Task AWordIsFoundOnItsPageInEachBookWithItsChapterAndPageLabel()
        {
            var books = new[] { new[] { "Preface", "Mitochondria", "Atoms" }, new[] { "Ions", "Atoms", "Mitochondria and ions" } };
            var metadata = new List<BookMetadata>();
            foreach (var pages in books)
            {
                var productId = ReaderTests.NewProductId();
                ReaderTests.InstallBook(productId);
                var pdf = Path.Combine(await WindowsStorageWrapperFactory.GetWrapper().GetBookFolderNameAsync(productId), productId + ".pdf");
                File.Copy(NativeReaderTests.WritePdf(pages), pdf);
                metadata.Add(new BookMetadata { m_pdfFileName = pdf, m_productId = productId, m_pageCount = -1 });
            }

            var hits = new List<SearchResult>();
            SearchResultProcessed onHit = (index, hit) => hits.Add(new SearchResult { ProductId = hit.getProductId(), PageNumber = hit.getAbsolutPageNumber() });
            var engine = SearchEngineRT.getInstance();
            engine.searchResultProcessed += onHit;
            engine.search("mitochondria", metadata.ToArray());
            engine.searchResultProcessed -= onHit;
            var enhancer = new SearchResultEnhancer();
            hits.ForEach(enhancer.UpdateSearchResultWithDbInfo);

            Assert.Equal(new[] { (metadata[0].m_productId, 2, "1"), (metadata[1].m_productId, 3, "2") }, hits.Select(h => (h.ProductId, h.PageNumber, h.PageLabel)));
            Assert.All(hits, h => Assert.Equal(Strings.Chapter + " 1", h.Chapter.Title));

            // A hit in a book the store doesn't hold gets no chapter or page label.
            var unknown = new SearchResult { ProductId = ReaderTests.NewProductId(), PageNumber = 2 };
            enhancer.UpdateSearchResultWithDbInfo(unknown);
            Assert.Equal(string.Empty, unknown.PageLabel);
        }
    }
}

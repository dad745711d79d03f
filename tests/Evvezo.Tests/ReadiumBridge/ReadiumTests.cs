using System.Collections.Generic;
using ReadiumBridge;
using ReadiumBridge.Models;
using ReadiumBridgeExample;
using Xunit;

namespace Evvezo.Tests
{
    /// <summary>
    /// Readium, ReaderApi and AnnotationsApi with their embedded scripts, in the example's
    /// JintBrowser over the stand-in engine, on the example's TinyBook (ch1 with two pages, ch2) or
    /// on TidesBook (tides, whose third page has the id "spring").
    /// </summary>
    public class ReadiumTests
    {
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

        private static async Task<Readium> Open(JintBrowser browser, InitialOpenPageRequest request, Action<bool> opened = null, string book = "TinyBook")
        {
            await browser.Load(Path.Combine(AppContext.BaseDirectory, "Readium", "readium.js"));
            var readium = new Readium(browser, null, CallbackObjects.CreateFactory());
            var loaded = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            readium.OnBookLoadStart += opened ?? (rtl => { });
            readium.OnBookLoadEnd += (s, e) => loaded.TrySetResult(true);
            readium.Initialize();
            readium.OpenPackageDocument(new Uri(Path.Combine(AppContext.BaseDirectory, book)).AbsoluteUri, request);
            await loaded.Task.WaitAsync(Wait);
            return readium;
        }

        [Fact]
        public async Task OpeningAPackageReachesTheOpenCallbackAndTheReaderShowsTheFirstSpineItem()
        {
            using (var browser = new JintBrowser())
            {
                var rightToLeft = new List<bool>();
                var readium = await Open(browser, null, rightToLeft.Add);

                Assert.Equal(new[] { false }, rightToLeft);
                var item = Assert.Single(await readium.Reader.GetLoadedSpineItems());
                Assert.Equal(("ch1", 0, true), (item.idref, item.index, item.isReflowable));
                Assert.Equal("/4/2/1:0", (await readium.Reader.BookmarkCurrentPage()).contentCFI);
            }
        }

        [Fact]
        public async Task AClickedInternalLinkOpensAtItsTarget()
        {
            using (var browser = new JintBrowser())
            {
                var readium = await Open(browser, null, book: Path.Combine("ReadiumBridge", "TidesBook"));
                InternalLinkEventArgs clicked = null;
                readium.Annotations.OnInternalLinkClickEvent += (s, e) => clicked = e;

                // The engine's side of a click on the link to tides.xhtml#spring.
                await browser.EvaluateScriptAsync("ReadiumSDK.reader.emit(ReadiumSDK.Events.INTERNAL_LINK_CLICKED, 'tides', 'spring')");
                readium.Reader.OpenLocation(clicked.JumpToLocation);

                var location = await readium.Reader.BookmarkCurrentPage();
                Assert.Equal(("tides", "/4/6/1:0"), (location.idref, location.contentCFI));
            }
        }
    }
}

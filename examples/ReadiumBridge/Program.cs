using System;
using System.IO;
using System.Threading.Tasks;
using ReadiumBridge;
using ReadiumBridge.Models;

namespace ReadiumBridgeExample
{
    /// <summary>
    /// Opens TinyBook through Readium in a JintBrowser that has loaded the stand-in engine, turns
    /// a page and reads the position back through ReaderApi.
    /// </summary>
    public static class Program
    {
        public static async Task<int> Main(string[] args)
        {
            var book = args.Length > 0 ? Path.GetFullPath(args[0]) : Path.Combine(AppContext.BaseDirectory, "TinyBook");

            using (var browser = new JintBrowser())
            {
                await browser.Load(Path.Combine(AppContext.BaseDirectory, "Readium", "readium.js"));

                var readium = new Readium(browser, null, CallbackObjects.CreateFactory());
                var loaded = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
                readium.OnBookLoadStart += rtl => Console.WriteLine("Opening " + book + (rtl ? " (right to left)" : ""));
                readium.OnBookLoadEnd += (s, e) => loaded.TrySetResult(true);
                readium.Initialize();

                readium.OpenPackageDocument(new Uri(book).AbsoluteUri, null);
                await loaded.Task.WaitAsync(TimeSpan.FromSeconds(10));

                var package = await readium.Reader.GetPackage();
                var spine = await readium.Reader.GetSpine();
                Console.WriteLine("Layout: " + package.rendition_layout + ", spine: " + string.Join(", ", Array.ConvertAll(spine.items, i => i.idref)));
                Print("Position", await readium.Reader.BookmarkCurrentPage());

                var turned = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
                readium.Reader.OnPageChange += location => turned.TrySetResult(location);
                Console.WriteLine("Page turned: " + await readium.Reader.OpenPageRightWithSuccess());
                await turned.Task.WaitAsync(TimeSpan.FromSeconds(10));
                Print("Position", await readium.Reader.BookmarkCurrentPage());

                readium.ClosePackageDocument();
            }
            return 0;
        }

        private static void Print(string what, CfiLocation location)
        {
            Console.WriteLine(what + ": " + location.idref + " " + location.contentCFI);
        }
    }
}

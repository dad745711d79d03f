/*
 * Records a PNG file name and size for every page of a book, then returns page thumbnails as
 * streams or bitmaps, writing any missing file through the book's PdfBook. The constructor starts
 * one background loop that takes product ids from a queue and fills a shared map of page entries.
 * _booksDictionary holds the ids that are queued or in progress, so a book is queued at most once
 * at a time. Callers asking for a page poll until the page's entry appears or its book leaves that
 * set. Opened books are cached per product until Cleanup disposes them.
 */
using Evvezo.DataAccess;
using Evvezo.DataAccess.BookReader;
using Misc;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;
using System.Windows.Media.Imaging;
using System.IO;
using DataViewModel.Model;

namespace DataViewModel
{
    public sealed class ThumbnailsGenerator : IThumbnailsGenerator
    {
        #region Fields

        /// <summary>
        /// Ordinary page thumbnails are 176x200; the first page of a section gets the high-res size
        /// of twice that, 352x400.
        /// </summary>
        private const int PAGE_IMAGE_WIDTH = 176;
        private const int PAGE_IMAGE_HEIGHT = 200;

        private const int HIGH_RES_IMAGE_WIDTH = PAGE_IMAGE_WIDTH * 2;
        private const int HIGH_RES_IMAGE_HEIGHT = PAGE_IMAGE_HEIGHT * 2;

        /// <summary>
        /// One shared instance, built on first access to Instance; building it starts the
        /// background loop.
        /// </summary>
        private static readonly Lazy<ThumbnailsGenerator> _instance = new Lazy<ThumbnailsGenerator>(() => new ThumbnailsGenerator());

        /// <summary>
        /// Product ids waiting for their page entries to be recorded; only the background loop
        /// receives from it.
        /// </summary>
        private readonly BufferBlock<string> _booksQueue;
        /// <summary>
        /// Ids queued or being processed; the int value is always 0 and only the keys matter.
        /// </summary>
        private readonly ConcurrentDictionary<string, int> _booksDictionary;
        /// <summary>
        /// Initialized book instances by product id, reused for rendering until Cleanup removes and
        /// disposes them.
        /// </summary>
        private readonly ConcurrentDictionary<string, BookInstance> _cachedBooks;

        /// <summary>
        /// Page entries keyed as productId, "_" and the absolute page number.
        /// </summary>
        private readonly ConcurrentDictionary<string, ThumbnailData> _thumbnailsPaths;

        #endregion

        #region Ctor

        private ThumbnailsGenerator()
        {
            _booksQueue = new BufferBlock<string>();
            _booksDictionary = new ConcurrentDictionary<string, int>();
            _cachedBooks = new ConcurrentDictionary<string, BookInstance>();

            _thumbnailsPaths = new ConcurrentDictionary<string, ThumbnailData>();

            // Task.Run is not awaited, so the constructor returns while the loop keeps running.
            GenerateThumbnails();
        }

        private void GenerateThumbnails()
        {
            Task.Run(async () =>
            {
                while (true)
                {
                    // Books are handled one at a time, in the order they were posted.
                    var bookToGenerate = await _booksQueue.ReceiveAsync();
                    int removeResult;
                    try
                    {
                        await LoadChapters(bookToGenerate);
                    }
                    catch (Exception ex)
                    {
                        // A failing book is logged and does not stop the loop.
                        LoggerFactory.Logger.LogError(ex);
                    }
                    finally
                    {
                        // Removing the id ends the polling in GetStreamForThumbnail and lets the
                        // same book be queued again later.
                        _booksDictionary.TryRemove(bookToGenerate, out removeResult);
                    }
                }
            });
        }

        #endregion

        #region IThumbnailsGenerator

        public static ThumbnailsGenerator Instance { get { return _instance.Value; } }

        public void AddBookToQueue(string productId)
        {
            // TryAdd fails while the id is already present, so a book in the queue or in progress
            // is not posted a second time.
            if (_booksDictionary.TryAdd(productId, 0))
            {
                _booksQueue.Post(productId);
            }
        }

        /// <summary>
        /// Only records file names and sizes; no image is read or written here.
        /// </summary>
        private async Task LoadChapters(string productId)
        {
            var thumbnailFolderPath = await WindowsStorageWrapperFactory.GetWrapper().GetThumbnailsFolderNameAsync(productId);
            var contentId = BookReaderStore.Instance.SelectContentIdByProductId(productId);
            var sections = CustomDataStore.Instance.LoadContentSectionDAOsForContentId(contentId).ToList();

            foreach (var section in sections)
            {
                var pages = BookReaderStore.Instance.LoadContentPageDAOsForSectionId(section.Id);
                foreach (var page in pages)
                {
                    // For a section whose first page is 5, page 5 becomes "page5_352x400.png" and
                    // page 6 becomes "page6_176x200.png".
                    var highRes = page.Absolute_page_number == section.FirstAbsPageForSection;
                    var imgWidth = highRes ? HIGH_RES_IMAGE_WIDTH : PAGE_IMAGE_WIDTH;
                    var imgHeight = highRes ? HIGH_RES_IMAGE_HEIGHT : PAGE_IMAGE_HEIGHT;
                    // TryAdd keeps an existing entry, so processing a book again leaves earlier
                    // entries unchanged.
                    _thumbnailsPaths.TryAdd(productId + "_" + page.Absolute_page_number, new ThumbnailData
                    {
                        AbsolutePageNumber = page.Absolute_page_number,
                        height = imgHeight,
                        width = imgWidth,
                        ThumbnailFullFileName = thumbnailFolderPath + @"\" + string.Format("page{0}_{1}x{2}.png", page.Absolute_page_number, imgWidth, imgHeight)
                    });
                }
            }
        }

        public async Task<BitmapImage> GetThumbnailFor(string productId, int pageNo, string filePath = null)
        {
            // The copy into memory lets the image keep its data after the source stream is
            // disposed.
            var tcs = new BitmapImage();
            var streamToClose = new MemoryStream();

            // The outer await yields the inner task, which is already complete, and the second
            // await gives the stream or null.
            using (var stream = await (await GetStreamForThumbnail<Stream>(productId, pageNo, filePath)))
            {
                // No thumbnail could be read or rendered, so there is no image.
                if (stream == null)
                {
                    return null;
                }
                await stream.CopyToAsync(streamToClose);
            }
            // The image decodes from the stream's position, so it starts again at the beginning.
            streamToClose.Position = 0;

            tcs.BeginInit();
            tcs.StreamSource = streamToClose;
            tcs.EndInit();

            return tcs;
        }

        /// <summary>
        /// The inner task is always completed before it is returned.
        /// </summary>
        public async Task<Task<T>> GetStreamForThumbnail<T>(string productId, int pageNo, string filePath = null) where T : class
        {
            var tcs = new TaskCompletionSource<T>();
            var filepath = filePath;
            T stream = null;

            // The key is productId and the page number joined by "_", the same form LoadChapters
            // uses, so "abc" with page 12 and "abc1" with page 2 stay apart.
            var key = productId + "_" + pageNo;
            _thumbnailsPaths.TryGetValue(key, out var thumbnail);
            // Queues the book once, then polls every 100 ms while it is queued or being processed;
            // a page still not recorded after that has no thumbnail.
            if (thumbnail == null)
            {
                AddBookToQueue(productId);
            }
            while (thumbnail == null && _booksDictionary.ContainsKey(productId))
            {
                await Task.Delay(100);
                _thumbnailsPaths.TryGetValue(key, out thumbnail);
            }
            // The second lookup picks up an entry added between the last poll and the book leaving
            // the queued set.
            if (thumbnail == null && !_thumbnailsPaths.TryGetValue(key, out thumbnail))
            {
                tcs.SetResult(null);
                return tcs.Task;
            }

            // With no filePath given, only the file-name part of the recorded path is passed to
            // the storage wrapper with the product id.
            filepath = filepath ?? Path.GetFileName(thumbnail.ThumbnailFullFileName);
            if (!string.IsNullOrWhiteSpace(filepath))
            {
                try
                {
                    // A failed read is treated as no stream, so the page falls through to
                    // rendering.
                    stream = await WindowsStorageWrapperFactory.GetWrapper().GetStreamForThumbnails<T>(productId, filepath);
                }
                catch
                {
                    stream = null;
                }
            }

            if (stream != null)
            {
                tcs.SetResult(stream);
                return tcs.Task;
            }

            try
            {
                // The book is opened and initialized once per product and reused for its other
                // pages.
                if (!_cachedBooks.ContainsKey(productId))
                {
                    var tmpBook = new BookInstance(productId);
                    await tmpBook.Initialize();
                    _cachedBooks.TryAdd(productId, tmpBook);
                }
                _cachedBooks.TryGetValue(productId, out var book);

                // Writes the PNG at the recorded full path and size, which is then read back under
                // the same file name.
                book.PdfBook.dumpToPngFile(thumbnail.AbsolutePageNumber, thumbnail.width, thumbnail.height, thumbnail.ThumbnailFullFileName);

                try
                {
                    if (!string.IsNullOrWhiteSpace(filepath))
                    {
                        stream = await WindowsStorageWrapperFactory.GetWrapper().GetStreamForThumbnails<T>(productId, filepath);
                    }
                }
                catch
                {
                    stream = null;
                }
            }
            catch (Exception ex)
            {
                LoggerFactory.Logger.LogError(ex);
                stream = null;
            }
            finally
            {
                // Completing the task in finally means the result is set on both success and
                // failure.
                tcs.SetResult(stream);
            }

            return tcs.Task;
        }

        private class ThumbnailData
        {
            public string ThumbnailFullFileName;
            public int width;
            public int height;
            public int AbsolutePageNumber;
        }

        /// <summary>
        /// Only the cached book is released; recorded page entries stay, so later calls skip
        /// queuing and open the book again only if a file is missing.
        /// </summary>
        public void Cleanup(string productId)
        {
            InvalidateCache(productId);
        }

        private void InvalidateCache(string productId)
        {
            if (_cachedBooks.TryRemove(productId, out var tmp))
            {
                tmp?.Dispose();
            }
        }

        #endregion
    }
}

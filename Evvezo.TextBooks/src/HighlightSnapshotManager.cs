/*
 * Crops a highlighted rectangle out of a page image, saves it as a PNG in a "Highlights" subfolder
 * of the product's journal images folder, and returns the cropped bitmap. The path helpers build
 * the folder and file name that ProcessHighlightSnapshot then uses to check for an existing file,
 * delete it and write the new one. The storage wrapper handles the existence check and deletion,
 * while the PNG is written straight through FileInfo.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;
using AppResources.Localized;
using Evvezo.TextBooks.Common;
using Misc;
using Evvezo.TextBooks.Reader;

namespace Evvezo.TextBooks
{
    public class HighlightSnapshotManager
    {
        private readonly IWindowsStorageWrapper _storageWrapper;
        private readonly WorkingFolders _workingFolders;
        /// <summary>
        /// Fixed by the constructor and used to pick the journal images folder for every path built
        /// here.
        /// </summary>
        private string _productId;

        public HighlightSnapshotManager(IWindowsStorageWrapper wrapper, WorkingFolders workingFolders, string productId)
        {
            _storageWrapper = wrapper;
            _workingFolders = workingFolders;
            _productId = productId;
        }

        /// <summary>
        /// The file name of highlight snapshot is generated from the localized format
        /// with the page id and the highlight id.
        /// </summary>
        public string ConstructHighlightFileName(int highlightId, int pageid)
        {
            // The format receives the page id as {0} and the highlight id as {1}, the reverse of
            // the parameter order.
            return string.Format(Resources.HighlightSnapshotFileNameFormat, pageid, highlightId); //Filename  Localized
        }

        public async Task<string> ConstructHighlightFolderPath()
        {
            var myWorkingFolder = await _workingFolders.JournalImagesFolder(_productId);
            var highlightFolder = Path.Combine(myWorkingFolder.FullName, "Highlights");
            // Each call ensures the folder exists, so a later write into it doesn't fail on a
            // missing directory.
            _workingFolders.CreateFolderIfNotExists(highlightFolder);
            return highlightFolder;
        }

        /// <summary>
        /// Gets the full file path for hightlight.
        /// </summary>
        /// <returns>The full file path for hightlight.</returns>
        /// <param name="highlightId">Highlight identifier.</param>
        /// <param name="pageid">Pageid.</param>
        public async Task<string> GetFullFilePathForHightlight(int highlightId, int pageid)
        {
            var highlightFolderPath = await ConstructHighlightFolderPath();
            var highlightFileName = ConstructHighlightFileName(highlightId, pageid);
            var resultPath = Path.Combine(highlightFolderPath, highlightFileName);
            return resultPath;
        }

        public async Task<bool> DoesHighlightAlreadyExistOnDisk(string highlightFolderPath, string highlightFileName)
        {
            var isExisting = await _storageWrapper.DoesFileExists(highlightFolderPath, highlightFileName);
            return isExisting;
        }

        public async Task<bool> RemoveHighlightFile(string filePath)
        {
            var isDeleted = await _storageWrapper.RemoveFile(filePath);
            return isDeleted;
        }
        /// <summary>
        /// Process and saves highlight snapshot
        /// </summary>
        /// <param name="_sourceImageData">Source image to cut from</param>
        /// <param name="highlightCoords">The pair of points</param>
        /// <param name="highlightId">Highlight Id</param>
        /// <param name="pageId">Page Id of highlight</param>
        public async Task<WriteableBitmap> ProcessHighlightSnapshot(ImageData _sourceImageData, Tuple<System.Windows.Point, System.Windows.Point> highlightCoords, int highlightId,
            int pageId)
        {
            var srcImage = _sourceImageData.PageBrush;
            // Each corner is rounded before subtracting. For example, X from 10.4 to 110.5 gives
            // 110 - 10 = 100, because Math.Round sends 110.5 to the even 110, and Y from 20.6 to
            // 70.2 gives 70 - 21 = 49.
            var dstWidth = (int)(Math.Round(highlightCoords.Item2.X) - Math.Round(highlightCoords.Item1.X));
            var dstHeight = (int)(Math.Round(highlightCoords.Item2.Y) - Math.Round(highlightCoords.Item1.Y));

            // The bitmap is created before the try, so an exception thrown here reaches the caller
            // instead of the log.
            var dstImage = new WriteableBitmap(dstWidth, dstHeight, 96, 96, System.Windows.Media.PixelFormats.Bgra32,
                null);
            try
            {
                srcImage.CropTo(_sourceImageData.DstPixels, dstImage,
                    (int)Math.Round(highlightCoords.Item1.X), (int)Math.Round(highlightCoords.Item1.Y),
                    dstWidth, dstHeight);

                var resultImageFolderPath = await ConstructHighlightFolderPath();
                var highlightImageFileName = ConstructHighlightFileName(highlightId, pageId);
                var highlightFullFilePath = await GetFullFilePathForHightlight(highlightId, pageId);

                // An existing file is removed first because FileInfo.OpenWrite doesn't truncate,
                // and a shorter new PNG would otherwise leave old trailing bytes.
                var isExistingFile = await DoesHighlightAlreadyExistOnDisk(resultImageFolderPath, highlightImageFileName);
                if (isExistingFile)
                {
                    await RemoveHighlightFile(highlightFullFilePath);
                }

                var encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(dstImage));

                var fileInfo = new FileInfo(highlightFullFilePath);
                // The using block closes the stream after the flush, so the file is complete once
                // the method returns.
                using (var fileStream = fileInfo.OpenWrite())
                {
                    encoder.Save(fileStream);
                    await fileStream.FlushAsync();
                }
            }
            catch (Exception e)
            {
                // Any failure in cropping, deleting or saving is only logged, and execution falls
                // through to return the bitmap.
                Misc.LoggerFactory.Logger.LogError("Error while saving highlight snapshot: " + e);
            }

            // The bitmap is returned even when the try failed, so callers can't tell from it
            // whether the PNG was written.
            return dstImage;
        }

    }
}

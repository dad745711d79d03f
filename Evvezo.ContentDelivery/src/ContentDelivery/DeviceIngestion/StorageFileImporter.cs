/*
 * Imports a PDF from device storage as a user book under a generated product id.
 * GenerateImportData must run first. It sets the product id, copies the source into temp storage,
 * and opens the copied PDF to get its page count. It then builds metadata JSON from a template in
 * the app's assets, writes that metadata and renders a thumbnail. IngestUserPdfMetaData and
 * IngestUserPdfContentData then install from that product id and return BookData with a state
 * string. Errors are logged and swallowed, so callers get null, false or a finished task instead
 * of an exception.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using Evvezo.ContentDelivery.Model;
using Evvezo.ContentDelivery.Processing;
using Misc;

namespace ContentDelivery.DeviceIngestion
{
    public class StorageFileImporter : IFileImporter
    {
        /// <summary>
        /// Null until GenerateImportData assigns it; every later step, including both ingest
        /// methods, keys its paths and installers on this value.
        /// </summary>
        private string _productId;
        private string _sourcePath;
        string _bookTitle;
        /// <summary>
        /// Built in GenerateImportData and written out by CopyMetaFileToTempLocation, so that copy
        /// must run after the JSON is generated.
        /// </summary>
        string _metaData;
        
        public StorageFileImporter(string path, string title)
        {
            this._sourcePath = path;
            this._bookTitle = title;
        }
        
        /// <summary>
        /// Each step depends on the one before: files are copied before the PDF is opened from
        /// temp, and the page count is read before the metadata is built. An exception at any step
        /// skips the remaining steps and is only logged, so the returned task still completes
        /// normally.
        /// </summary>
        public async Task GenerateImportData()
        {
            try
            {
                this._productId = await IngestionUtils.GenerateProductId(_sourcePath);
                await CopyFilesToTempLocation();

                string tempFolder = await WindowsStorageWrapperFactory.GetWrapper().GetTempFolderNameAsync(System.IO.Path.Combine(_productId, "var", "data", "books"));
                // For product id "abc" this opens <temp folder for abc/var/data/books>/abc.pdf.
                var path = System.IO.Path.Combine(tempFolder, _productId + ".pdf");
                NativeReader.Book pdf = new NativeReader.Book(path);
                var pdfPageCount = pdf.getPageCount();

                var templatepath = System.IO.Path.Combine("Assets", "json", "book_install_template.json");
                IWindowsStorageWrapper wrapper = WindowsStorageWrapperFactory.GetWrapper();
                string appFolderPath = await WindowsStorageWrapperFactory.GetWrapper().GetApplicationPath();

                string fileContent = await wrapper.GetFileContentAsString(System.IO.Path.Combine(appFolderPath, templatepath));
                string title = fileContent;
                string fileName = await WindowsStorageWrapperFactory.GetWrapper().GetFileNameFromPath(_sourcePath);
                string fileNameWithoutExtension = fileName;

                this._metaData = IngestionUtils.GenerateJson(title, this._productId, fileNameWithoutExtension, this._bookTitle, pdfPageCount);

                await CopyMetaFileToTempLocation();
                // The thumbnail renders from the open book, so it has to run before Dispose.
                await CopyThumbnailToTempLocation(pdf);
                pdf.Dispose();
            }
            catch (Exception ex)
            {
                LoggerFactory.Logger.LogError(ex.Message);
                LoggerFactory.Logger.LogError(ex.StackTrace);
            }
        }
        
        /// <summary>
        /// Returns null if any step throws, including when GenerateImportData has not set the
        /// product id. On success the state is the Fetched string value.
        /// </summary>
        public async Task<BookData> IngestUserPdfMetaData()
        {
            try
            {
                var localDeviceFilesIngestor = new MetaInstaller(this._productId);
                await localDeviceFilesIngestor.copyNeededFilesForContent();
                BookData installedBookInfo = await localDeviceFilesIngestor.setContentData(null, BookKind.UserBook);
                installedBookInfo.State = Misc.EnumStringValue.GetStringValue(BookState.Fetched);
                return installedBookInfo;
            }
            catch (Exception ex)
            {
                LoggerFactory.Logger.LogError(ex.Message);
                LoggerFactory.Logger.LogError(ex.StackTrace);
            }
            return null;
        }

        /// <summary>
        /// Mirrors the metadata ingest but sets the FullContent state; only the exception message
        /// is logged, not the stack trace.
        /// </summary>
        public async Task<BookData> IngestUserPdfContentData()
        {
            try
            {
                var localDeviceFilesIngestor = new ContentInstaller(this._productId);
                await localDeviceFilesIngestor.copyNeededFilesForContent();
                BookData bookInfo = await localDeviceFilesIngestor.setContentData(null);
                bookInfo.State = Misc.EnumStringValue.GetStringValue(BookState.FullContent);
                return bookInfo;
            }
            catch (Exception ex)
            {
                LoggerFactory.Logger.LogError(ex.Message);
            }
            return null;
        }
        
        /// <summary>
        /// Renders page 1 at 249 by 300 into the bookImages temp folder; for product id "abc" the
        /// file is abc_thumbnail_100.jpg. Returns false on any exception.
        /// </summary>
        public async Task<bool> CopyThumbnailToTempLocation(NativeReader.Book pdf)
        {
            try
            {
                LoggerFactory.Logger.LogInfo("Generating thumbnail at temp location for " + this.ToString());
                int imageWidth = 249;
                int sourceHeight = 300;
                string tempFolderPath = await WindowsStorageWrapperFactory.GetWrapper().GetTempFolderNameAsync(System.IO.Path.Combine(_productId, "var", "data", "bookImages"));
                var newPath = new StringBuilder(tempFolderPath);
                newPath.AppendFormat(System.IO.Path.DirectorySeparatorChar + "{0}_thumbnail_100" + ".jpg", this._productId);
                string temporaryThumbnailFilePath = newPath.ToString();
                pdf.dumpToPngFile(1, imageWidth, sourceHeight, temporaryThumbnailFilePath);
                return true;
            }
            catch (Exception ex)
            {
                LoggerFactory.Logger.LogError(ex.Message);
            }
            return false;
        }
        /// <summary>
        /// Has no try block, so failures reach the caller; inside GenerateImportData they land in
        /// its catch.
        /// </summary>
        public async Task<bool> CopyMetaFileToTempLocation()
        {
            LoggerFactory.Logger.LogInfo("Copying meta file for " + this.ToString());
            return await WindowsStorageWrapperFactory.GetWrapper().CopyUserPdfMetaFilesForContent(this._productId, this._metaData);
        }

        /// <summary>
        /// Like the meta copy, exceptions propagate to the caller here.
        /// </summary>
        public async Task<bool> CopyFilesToTempLocation()
        {
            LoggerFactory.Logger.LogInfo("Copying content files for " + this.ToString());

            return await WindowsStorageWrapperFactory.GetWrapper().CopyUserPdfFilesForContent(this._productId, _sourcePath);
        }        
    }
}

namespace Evvezo.TextBooks
{
    using global::ContentDelivery.DeviceIngestion;
    using DataAccess;
    using DataViewModel;
    using Evvezo.ContentDelivery.Model;
    using Microsoft.Win32;
    using Misc;
    using System;
    using System.Threading.Tasks;

    /// <summary>
    /// Class that does the pdf file importing work.
    /// </summary>
    public class ImportPdfManager
    {
        /// <summary>
        /// The one shared instance; the private constructor keeps other code from creating more.
        /// </summary>
        public static readonly ImportPdfManager Instance = new ImportPdfManager();

        private ImportPdfManager()
        {
        }

        /// <summary>
        /// Import pdf file with file path (which was stored when user dragged pdf into library tile)
        /// and title string (which was typed up by user on import title popup window), that generates 
        /// the BookModel which will be displayed in library.
        /// </summary>
        public async Task<BookModel> ImportPdfFile(string filePath,
                                                   string bookTitle)
        {
            // This stays null if any step below throws, so callers get null instead of an
            // exception when an import fails.
            BookModel bookModel = null;
            try
            {
                // Build a storage file importer that will handle the import.
                IFileImporter importer = new StorageFileImporter(filePath,
                                                                 bookTitle);
                // Each importer step runs on the thread pool so the caller's thread is not
                // blocked. The steps are awaited one after another, so each starts only after the
                // previous one has finished.
                await Task.Run(() => importer.GenerateImportData());

                // Ingest (store) the user data (title, thumbnails etc).
                BookData bookData = await Task.Run(() => importer.IngestUserPdfMetaData());

                // Ingest (store) the user content (pdf pages).
                BookData contentData = await Task.Run(() => importer.IngestUserPdfContentData());

                // Perform the name mapping to find the resource's directory.
                string appDataPath = await WindowsStorageWrapperFactory.GetWrapper().GetAppDataPath();

                // The stored relative paths are joined to the app data path by plain
                // concatenation, and no separator is added between them.
                string bookPath = appDataPath + bookData.BookPath;
                string imagePath = appDataPath + bookData.ImagePath;

                // Create the library book model with populated values.
                bookModel = new BookModel(bookData.UniqueId,
                                          bookData.Title,
                                          imagePath,
                                          bookPath,
                                          bookData.ProductId,
                                          contentData.State,
                                          canEdit: true,
                                          canDelete: true,
                                          kind: BookKind.Pdf);
            }
            catch (Exception ex)
            {
                // The error is logged and not rethrown. The message and the stack trace go to
                // separate log entries.
                LoggerFactory.Logger.LogError(
                     string.Format("Failed to import user pdf '{0}' with title '{1}' with error: {2}",
                          filePath,
                          bookTitle,
                          ex.Message));
                LoggerFactory.Logger.LogError(ex.StackTrace);
            }

            return bookModel;
        }

        /// <summary>
        /// Rename pdf file title, either from title image text change or book item rename.
        /// </summary>
        /// <param name="filePath">The original import pdf file path.</param>
        /// <param name="newBookTitle">The new book title.</param>
        public async Task RenamePdfFile(string filePath,
                                        string newBookTitle)
        {
            try
            {
                // The product id is generated from the file path, so the path passed here must
                // match the one used at import for the stored record to be found.
                string productId = await IngestionUtils.GenerateProductId(filePath);

                ContentManagerStore store = ContentManagerStore.Instance;
                // Only the "name" field of the stored content record is changed.
                store.UpdateContentDAOByProductID(productId, "name", newBookTitle);
            }
            catch (Exception ex)
            {
                LoggerFactory.Logger.LogError(
                     string.Format("Failed to rename user pdf '{0}' to new name '{1}' with error: {2}",
                          filePath,
                          newBookTitle,
                          ex.Message));
                LoggerFactory.Logger.LogError(ex.StackTrace);
            }
        }
    }
}

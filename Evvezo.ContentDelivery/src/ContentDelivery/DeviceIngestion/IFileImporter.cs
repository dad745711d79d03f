using Evvezo.ContentDelivery.Model;

namespace ContentDelivery.DeviceIngestion
{
    /// <summary>
    /// Interface allows AG to simplify directly importing data from local sources (from within the same
    /// process as the native reader.). 
    /// </summary>
    public interface IFileImporter
    {
        /// <summary>
        /// Generates all data necessary for single book import. Caller is responsible for making 
        /// sure double-checing pruduct's ("book's") uniqueness. Generated data would 
        /// include: Book meta-data, content data, user defined TOC, JWT for entitilement
        /// and container manifest. Written "manifest" files are expected to be used by
        /// native reader for FTUE import.
        /// </summary>
        /// <returns></returns>
        System.Threading.Tasks.Task GenerateImportData();        

        /// <summary>
        /// Generates and stores "BookData" row in user's DB (for caller to download Meta-data and Content files).
        /// Affected DB row does has URLs to CDN to fetch from. All caller currently needs to do is to move new data 
        /// into shared "download" folder (I.e.: Kpub and ExternalResources) and put it int the same folder 
        /// (UPPERCASE(ProductId)) as downloaded UITems are. (Try AppConstant.EvvezoExternalResourcesFolder)
        /// </summary>
        /// <returns></returns>
        System.Threading.Tasks.Task<BookData> IngestUserPdfMetaData();

        /// <summary>
        /// Call this API AFTER IngestUserPdfMetaData() and done operatoins with Meta-data files and generate
        /// Book's part(s) of download model. Then move files into ExternalResourcesFolder. (Find this code *_Download shows how)
        /// This will generate all Dta necesary to import Book into AGR DB (including EE) and will update both BookData and BookModel 
        /// data to indicate that Book's metadata files are ready for FTUE. Caller shall expect additinoal changes in file structure
        /// (compared to one written into BookData as package's instruments URLs) 
        /// </summary>
        /// <returns></returns>
        System.Threading.Tasks.Task<BookData> IngestUserPdfContentData();

        /// <summary>
        /// Some Import callers like "USER ADDED CONTENT" and "IngestionFileLoader" require files to be copied
        /// to special tempoarary location and then read from there. This method outlives this rule.
        /// </summary>
        /// <returns></returns>
        System.Threading.Tasks.Task<bool> CopyFilesToTempLocation();


        /// <summary>
        /// See comment for CopyFilesToTempLocation. Only copies PList meta file.
        /// </summary>
        /// <returns></returns>
        System.Threading.Tasks.Task<bool> CopyMetaFileToTempLocation();        
    }
}

/*
 * Declares the file-system operations the program needs, nearly all of them asynchronous and most
 * keyed by a product id. They cover unpacking packages, saving a download stream, and copying
 * book, search-index, enhanced-content and user-PDF files into place. Other members locate
 * folders, read files as text, create database files, work with a local cache of files, append to
 * and archive log files, and set or check an OOBE download flag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Misc
{
    public interface IWindowsStorageWrapper
    {
        Task UnpackPackage(string destinationFolder, string destFName);
        /// <summary>
        /// Takes the source stream and a byte array together, plus a CancellationToken and an
        /// Action&lt;int&gt; callback.
        /// </summary>
        Task SaveDownloadedContent(string tmpFName, Stream responseStream, byte[] responseBuffer,
                                            CancellationToken cancellationToken, Action<int> action);
        void SetOOBEDownloadComplete(bool complete);
        /// <summary>
        /// Returns object rather than bool, unlike the bool its setter takes, so callers must cast
        /// or test the result themselves.
        /// </summary>
        object CheckOOBEDownloadComplete();
        Task AppendAllTextToFile(string logFileFullName, string textToAppend);
        /// <summary>
        /// Takes the full path of a log file, the same kind of path AppendAllTextToFile writes to.
        /// </summary>
        Task CreateArchiveIfFull(string logFileFullPath);
        Task<string> GetAnalyticsLogsFolder();
        Task<bool> DeleteBookFolder(string productId);
        Task<string> GetBookFolderNameAsync(string productId);
        Task<string> GetThumbnailsFolderNameAsync(string productId);
        Task<string> GetBookFileNameAsync(string productId);
        Task<bool> DoesBookFileExistsAsync(string productId);
        Task<bool> CopyBookFilesForContent(string prodId, string packageLocation);
        Task<bool> CopySearchIndexContent(string prodId, string packageLocation);
        Task<bool> CleanupTicketPackage(string packageFileName, string packageLocation);
        Task<bool> DoesFolderExists(string rootFolderPath);
        Task<bool> DoesFileExists(string rootFolderPath, string fileName);
        Task<bool> CopyFilesForEnhacedContent(string prodId, string packageLocation);
        Task<List<string>> GetEnhancedContentText(string prodId);
        Task<bool> CopyFilesForMetaInstaller(string prodId, string packageLocation);
        Task<List<string>> GetFileContentsAsText(string rootFolderPath, string searchPattern);
        Task<string> GetSqlText(string path);
        Task<string> GetApplicationPath();
        Task<string> GetAppDataPath();
        Task<bool> CreateDatabaseFile(string fileName);
        Task CreateTempFolderAsync(string iconsFolder);
        Task<bool> CopyLinkImages(string productId, string iconsFolderPath, string enhancedContentPath);
        /// <summary>
        /// Is generic with a class constraint, so the caller chooses the reference type the
        /// thumbnail result is returned as.
        /// </summary>
        Task<T> GetStreamForThumbnails<T>(string productId, string thumbnailFileName) where T : class;
        Task<string> GenerateProductId(string filePath);
        Task<bool> CopyUserPdfMetaFilesForContent(string prodId, string metaData);
        Task<bool> CopyUserPdfFilesForContent(string prodId, string sourcePath);
        Task<string> GetTempFolderNameAsync(string partialPath);
        Task<string> GetFileContentAsString(string path);
        Task<string> GetFileNameFromPath(string path);
        Task<string> GetDatabasesFolder();
        Task<bool> RemoveFile(string fullFilePath);
        Task<bool> RemoveFolder(string fullFolderPath);
        Task<bool> CopyLocalCdsFiles(string packageLocation);
        Task<bool> FileIsInLocalCds(string fileName);
        /// <summary>
        /// Its Task carries no result; the caller passes an untyped context object, a
        /// CancellationToken and an Action&lt;int&gt; callback.
        /// </summary>
        Task GetFileFromCache(string fileName, object context, CancellationToken cancellationToken, Action<int> action);
        /// <summary>
        /// Takes a file-name pattern rather than a single name, so one call may match several
        /// cached files.
        /// </summary>
        Task DeleteFilesFromLocalCds(string fileNamePattern);
    }
}

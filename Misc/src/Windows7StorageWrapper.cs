/*
 * Implements the program's desktop storage operations with System.IO, rooted in folders supplied
 * by WorkingFolders: a temporary folder, one book folder per product, a databases folder, a local
 * cache folder, a data root and an analytics logs folder. Downloaded or user-supplied content is
 * written to the temporary folder and unpacked into a package folder laid out under var/data. The
 * Copy methods then move or copy PDFs, thumbnails, search indexes, JSON metadata and enhanced
 * content from that package folder into the product's book folder, and CleanupTicketPackage
 * deletes the package file and folder afterwards. Book and temporary subfolders are created on
 * demand, so several path getters create directories as a side effect. Several methods are
 * declared async but contain no await and do their file I/O synchronously on the caller's thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using AppResources;

namespace Misc
{
    /// <summary>
    /// GetAnalyticsLogsFolder and CreateTempFolderAsync are implemented explicitly for the
    /// interface because the public and private members of the same names return DirectoryInfo,
    /// while the interface versions return a path string and a plain Task.
    /// </summary>
    internal class Windows7StorageWrapper : WindowsStorageWrapper, IWindowsStorageWrapper
    {
        /// <summary>
        /// Should be called in background process only
        /// </summary>
        public async Task UnpackPackage(string destinationFolder, string destFName)
        {
            // destinationFolder is a name relative to the temporary folder; an existing folder is
            // reused, otherwise it is created, so unpacking never fails on a missing target.
            var currentFolder = WorkingFolders.Instance.TemporaryFolder;
            var tmpPath = Path.Combine(currentFolder.FullName, destinationFolder);
            var tmp = Directory.Exists(tmpPath) ? new DirectoryInfo(tmpPath) : currentFolder.CreateSubdirectory(destinationFolder);

            DirectoryInfo desinationF = tmp;

            // The decompressor is given the temporary folder and the package file name, so the
            // package must already have been saved there, for example by SaveDownloadedContent
            // with the same name.
            Unpack.Decompressor decompresor = new Unpack.Decompressor(currentFolder, destFName);

            await decompresor.DecompressDebTo(desinationF);
        }

        public async Task SaveDownloadedContent(string tmpFName, Stream responseStream, byte[] responseBuffer,
            CancellationToken cancellationToken,
            Action<int> notifyAction)
        {
            // FileMode.Create truncates any earlier file of this name, so a restarted download
            // starts from an empty file.
            string targetFilePath = Path.Combine(WorkingFolders.Instance.TemporaryFolder.FullName, tmpFName);

            using (FileStream targetFileStream = new FileStream(targetFilePath, FileMode.Create, FileAccess.ReadWrite))
            {
                using (BinaryWriter targetFileWriter = new BinaryWriter(targetFileStream))
                {
                    int bytesRead;

                    // Cancellation is checked before each read and only ends the loop: no
                    // exception is thrown, and the partial file stays on disk. The caller-supplied
                    // buffer sets the chunk size.
                    while (!cancellationToken.IsCancellationRequested && (bytesRead = await responseStream.ReadAsync(responseBuffer, 0, responseBuffer.Length)) > 0)
                    {
                        targetFileWriter.Write(responseBuffer, 0, bytesRead);
                        // Reports the size of each chunk rather than a running total or
                        // percentage; with a 10240-byte buffer and a 25600-byte response read in
                        // full chunks, the calls receive 10240, 10240 and 5120.
                        notifyAction(bytesRead);
                    }

                    // Closing the writer flushes it and closes the underlying FileStream; the
                    // outer using then disposes a stream that is already closed.
                    targetFileWriter.Close();
                }
            }
        }

        /// <summary>
        /// Reads a given file as an array of bytes
        /// </summary>
        /// <param name="path">file name to be read. full path</param>
        /// <returns>byte array, null if file not existing</returns>
        public async Task<byte[]> ReadBytes(string path)
        {
            // File.Exists returns false for null, empty or inaccessible paths, so every one of
            // those cases yields null instead of an exception.
            if (File.Exists(path))
            {
                return File.ReadAllBytes(path);
            }

            return null;
        }

        public async Task<string> GetFileContentAsString(string path)
        {
            if (File.Exists(path))
            {
                // ReadAllText detects the encoding from a byte order mark and otherwise reads
                // UTF-8; a missing file yields null, as in ReadBytes.
                return File.ReadAllText(path);
            }
            return null;
        }


        public void SetOOBEDownloadComplete(bool complete)
        {
            // Stores one of two resource strings rather than a bool, so readers must compare
            // against the same YES and NO resource values.
            CommonSettings.Instance.SetAppDataSettingsValue(AppResourceManager.Instance.LocalSettings_OOBEDownloadComplete,
                complete ? AppResourceManager.Instance.LocalSettings_OOBEDownloadCompleteStatusYES : AppResourceManager.Instance.LocalSettings_OOBEDownloadCompleteStatusNO, true);
        }

        public object CheckOOBEDownloadComplete()
        {
            // Returns the stored value untyped; interpreting it means comparing with the YES and
            // NO values that SetOOBEDownloadComplete writes.
            return CommonSettings.Instance.GetAppDataSettingsValue(AppResourceManager.Instance.LocalSettings_OOBEDownloadComplete, true);
        }

        public async Task AppendAllTextToFile(string logFileFullName, string textToAppend)
        {
            // AppendAllText creates the file if it does not exist and opens and closes it on every
            // call.
            File.AppendAllText(logFileFullName, textToAppend);
        }

        /// <summary>
        /// Completes immediately without touching the file.
        /// </summary>
        public async Task CreateArchiveIfFull(string logFileFullPath)
        {
        }

        public async Task<DirectoryInfo> GetAnalyticsLogsFolder()
        {
            // This public overload returns the DirectoryInfo; the explicit interface version below
            // returns only its full path.
            var folderInfo = await WorkingFolders.Instance.AnalyticsLogsFolder();
            return folderInfo;
        }

        public async Task<bool> DeleteBookFolder(string productId)
        {
            try
            {
                // True is returned both when the folder was deleted and when it never existed;
                // only an exception, which is logged, produces false.
                var booksFolder = await WorkingFolders.Instance.BooksFolder();
                var bookFolder = new DirectoryInfo(Path.Combine(booksFolder.FullName, productId));
                if (bookFolder.Exists)
                {
                    // Recursive delete removes the PDF, thumbnails, indexes and enhanced content
                    // stored for the product.
                    bookFolder.Delete(true);
                }
                return true;
            }
            catch (Exception ex)
            {
                LoggerFactory.Logger.LogError(ex);
            }
            return false;
        }

        /// <summary>
        /// Get-or-create: the product folder sits directly under the books folder, so a productId
        /// of "123" maps to books\123.
        /// </summary>
        private async Task<DirectoryInfo> CreateBookFolderAsync(string productId)
        {
            var booksFolder = await WorkingFolders.Instance.BooksFolder();
            if (!Directory.Exists(Path.Combine(booksFolder.FullName, productId)))
            {
                return booksFolder.CreateSubdirectory(productId);
            }
            return new DirectoryInfo(Path.Combine(booksFolder.FullName, productId));
        }

        private async Task<DirectoryInfo> CreateTempFolderAsync(string folderName)
        {
            // Same get-or-create pattern as CreateBookFolderAsync, applied to a folder name
            // relative to the temporary folder.
            var tempStoragePath = Misc.WorkingFolders.Instance.TemporaryFolder;
            if (!Directory.Exists(Path.Combine(tempStoragePath.FullName, folderName)))
            {
                return tempStoragePath.CreateSubdirectory(folderName);
            }
            return new DirectoryInfo(Path.Combine(tempStoragePath.FullName, folderName));
        }

        public async Task<string> GetBookFolderNameAsync(string productId)
        {
            // Calling this creates the book folder when it is missing, so asking for the path is
            // enough to make it exist.
            DirectoryInfo dirInfo = await this.CreateBookFolderAsync(productId);

            return dirInfo.FullName;
        }

        public async Task<string> GetThumbnailsFolderNameAsync(string productId)
        {
            // The folder comes from WorkingFolders.BookFolder, and pagesThumbs is a different
            // folder from the thumb\thumbnails and thumbnails folders that the copy methods fill.
            var bookFolder = await Misc.WorkingFolders.Instance.BookFolder(productId);
            var folderPath = Path.Combine(bookFolder.FullName, "pagesThumbs");
            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }
            return folderPath;
        }

        public async Task<bool> CopyBookFilesForContent(string prodId, string packageLocation)
        {
            // The package layout read here is var\data\books\{prodId}.pdf for the PDF and
            // var\data\pageimages\{prodId} for page images.
            var packageFolder = GetPackageFolder(packageLocation);
            DirectoryInfo bookFolder = await CreateBookFolderAsync(prodId);
            var pdfBookFolder = new DirectoryInfo(Path.Combine(packageFolder.FullName, "var", "data", "books"));
            var pdfName = prodId + ".pdf";
            var pdfFilePath = Path.Combine(pdfBookFolder.FullName, pdfName);
            var destPdfPath = Path.Combine(bookFolder.FullName, pdfName);
            // File.Move throws if the destination exists, so an older PDF is removed first; if
            // that delete fails it is only logged, and the Move below then throws.
            if (File.Exists(destPdfPath))
            {
                try
                {
                    File.Delete(destPdfPath);
                }
                catch (Exception e)
                {
                    LoggerFactory.Logger.LogError(@"Error while trying to delete pdf file : " + destPdfPath);
                }
            }
            if (File.Exists(pdfFilePath))
            {
                // The PDF is moved, not copied, so the package no longer holds it afterwards; a
                // package without the PDF is skipped silently.
                File.Move(pdfFilePath, destPdfPath);
            }
            //thumbnails
            var destThumbFolder = Directory.CreateDirectory(
                Path.Combine(bookFolder.FullName, "thumb", "thumbnails"));
            // Each page image is moved flat into thumb\thumbnails; subfolders of the source are
            // not descended into.
            var sourceThumbFolder = new DirectoryInfo(Path.Combine(packageFolder.FullName,
                "var", "data", "pageimages", prodId));
            if (sourceThumbFolder.Exists)
            {
                var files = sourceThumbFolder.GetFiles();
                foreach (var file in files.Where(x => x != null))
                {
                    // FileInfo.MoveTo does not overwrite, so a thumbnail with the same name
                    // already in the destination is deleted first.
                    var destThumbPath = Path.Combine(destThumbFolder.FullName, file.Name);
                    if (File.Exists(destThumbPath))
                    {
                        File.Delete(destThumbPath);
                    }
                    file.MoveTo(destThumbPath);
                }
            }

            // Returns true on every path that completes; failures reach the caller as exceptions.
            return true;
        }

        private static DirectoryInfo GetPackageFolder(string packageLocation)
        {
            var currentFolder = Misc.WorkingFolders.Instance.TemporaryFolder;
            var packagePath = Path.Combine(currentFolder.FullName, packageLocation);
            // packageLocation is relative to the temporary folder, and a missing package folder is
            // created empty rather than reported.
            var packageFolder = !Directory.Exists(packagePath) ? currentFolder.CreateSubdirectory(packageLocation) : new DirectoryInfo(packagePath);
            return packageFolder;
        }

        public async Task<bool> CopySearchIndexContent(string prodId, string packageLocation)
        {
            var packageFolder = GetPackageFolder(packageLocation);
            var sourceIndexFolder = new DirectoryInfo(Path.Combine(packageFolder.FullName,
                "var", "data", "books", "indexes"));
            // Returns false only when the package has no indexes folder; the destination
            // book\indexes folder is created if needed.
            if (sourceIndexFolder.Exists)
            {
                var destinationFolder = await CreateBookFolderAsync(prodId);
                var destIndexPath = Path.Combine(destinationFolder.FullName, "indexes");

                if (!Directory.Exists(destIndexPath))
                {
                    Directory.CreateDirectory(destIndexPath);
                }

                // The three index files are copied by fixed name with overwrite, so for example
                // package\var\data\books\indexes\_0.cfs replaces book\indexes\_0.cfs. CopyTo
                // throws FileNotFoundException if any of the three is missing.
                var fileInfo1 = new FileInfo(Path.Combine(sourceIndexFolder.FullName, "_0.cfs"));
                fileInfo1.CopyTo(Path.Combine(destIndexPath, "_0.cfs"), true);

                var fileInfo2 = new FileInfo(Path.Combine(sourceIndexFolder.FullName, "segments.gen"));
                fileInfo2.CopyTo(Path.Combine(destIndexPath, "segments.gen"), true);

                var fileInfo3 = new FileInfo(Path.Combine(sourceIndexFolder.FullName, "segments_3.txt"));
                fileInfo3.CopyTo(Path.Combine(destIndexPath, "segments_3.txt"), true);

                return true;
            }
            return false;
        }

        public async Task<bool> CleanupTicketPackage(string packageFileName, string packageLocation)
        {
            var currentFolder = Misc.WorkingFolders.Instance.TemporaryFolder;
            var filePath = Path.Combine(currentFolder.FullName, packageFileName);
            // Removes both the downloaded package file and its unpacked folder from the temporary
            // folder; missing items are skipped and true is returned either way.
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }

            var packagePath = Path.Combine(currentFolder.FullName, packageLocation);
            if (Directory.Exists(packagePath))
            {
                Directory.Delete(packagePath, true);
            }

            return true;
        }

        public async Task<bool> DoesFolderExists(string rootFolderPath)
        {
            return Directory.Exists(rootFolderPath);
        }

        public async Task<bool> DoesFileExists(string rootFolderPath, string fileName)
        {
            // Path.Combine returns fileName unchanged when it is a rooted path, so an absolute
            // fileName ignores rootFolderPath.
            return File.Exists(Path.Combine(rootFolderPath, fileName));
        }

        public async Task<bool> CopyFilesForEnhacedContent(string prodId, string packageLocation)
        {
            var packageFolder = GetPackageFolder(packageLocation);
            var bookFolder = await CreateBookFolderAsync(prodId);

            //Copy Enhanced content from comics tag json files and 3D images and overlay.plist
            var sourcePdfDatafolder = new DirectoryInfo(Path.Combine(packageFolder.FullName, "var", "data", "books"));
            var sourcePdfDatafolder2 = new DirectoryInfo(Path.Combine(packageFolder.FullName, "var", "data", "pagejsons"));
            var destPath = Directory.CreateDirectory(Path.Combine(bookFolder.FullName, "enhancedContent"));


            // Every JSON file in var\data\books is moved, not only those for prodId, so the
            // package is emptied of JSON here; a name clash is handled by deleting the old
            // destination file first.
            var jsonFiles = sourcePdfDatafolder.GetFiles("*.json");
            foreach (var file in jsonFiles)
            {
                var destinationPath = Path.Combine(destPath.FullName, file.Name);
                if (File.Exists(destinationPath))
                {
                    try
                    {
                        File.Delete(destinationPath);
                    }
                    catch (Exception e)
                    {
                        LoggerFactory.Logger.LogError(@"Error while trying to delete file : " + destinationPath);
                    }
                }
                // MoveTo throws if the destination could not be deleted above.
                file.MoveTo(destinationPath);
            }

            // 3D content is looked for at var\data\books\{prodId}\3d and copied recursively to
            // enhancedContent\3d; the overlay.plist next to it is copied only when that 3d folder
            // exists.
            if (Directory.Exists(Path.Combine(sourcePdfDatafolder.FullName, prodId)))
            {
                var pdfImagesFolder = new DirectoryInfo(Path.Combine(sourcePdfDatafolder.FullName, prodId));
                if (Directory.Exists(Path.Combine(pdfImagesFolder.FullName, "3d")))
                {
                    var source3dImages = new DirectoryInfo(Path.Combine(pdfImagesFolder.FullName, "3d"));
                    var destPath3D = Directory.CreateDirectory(Path.Combine(destPath.FullName, "3d"));
                    await WorkingFolders.Instance.CopyRecursivelly(source3dImages, destPath3D);
                    try
                    {
                        var overlayPlistfile = pdfImagesFolder.GetFiles("overlay.plist");
                        // GetFiles returns an empty array when there is no overlay.plist, so
                        // FirstOrDefault gives null and the copy is skipped; the catch handles
                        // failures of the search or the copy.
                        var firstOrDefault = overlayPlistfile.FirstOrDefault();
                        firstOrDefault?.CopyTo(Path.Combine(destPath.FullName, firstOrDefault.Name), true);
                    }
                    catch (Exception ex)
                    {
                        LoggerFactory.Logger.LogError(ex);
                        LoggerFactory.Logger.LogDebug("missing overlay.plist, nobody should give a f@#k this is no iPad, this is SPARTA");
                    }
                }
            }


            // Page JSON data from var\data\pagejsons\{prodId} is copied recursively into
            // enhancedContent\magma.
            if (Directory.Exists(Path.Combine(sourcePdfDatafolder2.FullName, prodId)))
            {
                var pagejsonImageFolder = new DirectoryInfo(Path.Combine(sourcePdfDatafolder2.FullName, prodId));
                var destPageJsonPath = Directory.CreateDirectory(Path.Combine(destPath.FullName, "magma"));
                await WorkingFolders.Instance.CopyRecursivelly(pagejsonImageFolder, destPageJsonPath);
            }
            return true;
        }

        public async Task<List<string>> GetEnhancedContentText(string prodId)
        {
            // The book folder is created if missing, and an absent enhancedContent folder yields
            // an empty list rather than null.
            var bookFolder = await CreateBookFolderAsync(prodId);
            if (Directory.Exists(Path.Combine(bookFolder.FullName, "enhancedContent")))
            {
                var enhancedContentFolder = new DirectoryInfo(Path.Combine(bookFolder.FullName, "enhancedContent"));
                var ecFiles = enhancedContentFolder.GetFiles("*.json");
                // Reads every JSON file fully into memory, one string per file, in whatever order
                // GetFiles returns them.
                return ecFiles.Select(ecFile => File.ReadAllText(ecFile.FullName)).ToList();
            }
            return new List<string>();
        }

        public async Task<bool> CopyFilesForMetaInstaller(string prodId, string packageLocation)
        {
            var packageFolder = GetPackageFolder(packageLocation);
            var bookFolder = await CreateBookFolderAsync(prodId);

            var thumbnailFolder = Directory.CreateDirectory(Path.Combine(bookFolder.FullName, "thumbnails"));

            //Copy thumbnails created by meta installer
            var bookImageFolder = new DirectoryInfo(Path.Combine(packageFolder.FullName, "var", "data", "bookImages"));
            // Only the 100-pixel thumbnail named {prodId}_thumbnail_100.jpg is taken; a pattern
            // without wildcards matches at most that one file.
            var thumbnailFileName = prodId + "_thumbnail_100.jpg";
            if (bookImageFolder.Exists)
            {
                var thumbailFiles = bookImageFolder.GetFiles(thumbnailFileName);
                foreach (var file in thumbailFiles)
                {
                    file.CopyTo(Path.Combine(thumbnailFolder.FullName, file.Name), true);
                }
            }

            //Copy .json files created by meta installer
            var sourcePdfDatafolder = new DirectoryInfo(Path.Combine(packageFolder.FullName, "var", "data", "books"));
            // These JSON files are copied into the book folder root with overwrite. Because
            // CopyFilesForEnhacedContent moves JSON out of the same var\data\books folder, running
            // it first on the same package leaves nothing for this loop.
            var jsonFiles = sourcePdfDatafolder.GetFiles("*.json");
            foreach (var file in jsonFiles)
            {
                file.CopyTo(Path.Combine(bookFolder.FullName, file.Name), true);
            }
            return true;
        }

        public async Task<List<string>> GetFileContentsAsText(string rootFolderPath, string searchPattern)
        {
            // A missing folder yields an empty list; the search pattern applies only to the top
            // level of rootFolderPath.
            if (!Directory.Exists(rootFolderPath))
            {
                return new List<string>();
            }
            var rootFolder = new DirectoryInfo(rootFolderPath);
            var files = rootFolder.GetFiles(searchPattern);
            return files.Select(ecFile => File.ReadAllText(ecFile.FullName)).ToList();
        }

        public async Task<string> GetSqlText(string path)
        {
            var nameOfFileWithSql = string.Empty;
            // path is resolved relative to the folder of the entry executable, not the working
            // directory.
            var appPath = await GetApplicationPath();
            var appPathRoot = new DirectoryInfo(appPath);
            // If the application folder does not exist it is created and an empty string is
            // returned, the same result as a missing file.
            if (!appPathRoot.Exists)
            {
                Directory.CreateDirectory(appPathRoot.FullName);
                return nameOfFileWithSql;
            }
            var file = new FileInfo(Path.Combine(appPathRoot.FullName, path));
            if (file.Exists)
            {
                // Decoded explicitly as UTF-8; despite the variable name, the result is the file's
                // content.
                nameOfFileWithSql = File.ReadAllText(file.FullName, Encoding.UTF8);
            }
            return nameOfFileWithSql;
        }

        public async Task<string> GetApplicationPath()
        {
            // CodeBase is a file URI, so converting it through Uri.LocalPath turns it into an
            // ordinary path before taking its directory.
            return Path.GetDirectoryName(new Uri(Assembly.GetEntryAssembly().GetName().CodeBase).LocalPath);
        }

        public async Task<string> GetAppDataPath()
        {
            return WorkingFolders.Instance.IsolatedFolder.FullName;
        }

        public async Task<bool> CopyLinkImages(string productId, string iconsFolderPath, string enhancedContentPath)
        {
            // The book folder path comes through the wrapper factory rather than this instance,
            // and that call creates the book folder if needed.
            var localBookFolderPath = await WindowsStorageWrapperFactory.GetWrapper().GetBookFolderNameAsync(productId);

            var tempIconsFolder = new DirectoryInfo(Path.Combine(WorkingFolders.Instance.TemporaryFolder.FullName, iconsFolderPath));
            // Icons are copied from temp\{iconsFolderPath} to
            // book\{enhancedContentPath}\{iconsFolderPath}, so the same relative name is used at
            // both ends.
            var destPath = Directory.CreateDirectory(Path.Combine(localBookFolderPath, enhancedContentPath));

            if (Directory.Exists(Path.Combine(localBookFolderPath, "")))
            {
                var destPathIcons = Directory.CreateDirectory(Path.Combine(destPath.FullName, iconsFolderPath));
                await WorkingFolders.Instance.CopyRecursivelly(tempIconsFolder, destPathIcons);
            }

            return true;
        }

        public async Task<T> GetStreamForThumbnails<T>(string productId, string thumbnailFileName) where T : class
        {
            var thumbnailbasePath = await GetThumbnailsFolderNameAsync(productId);
            string thumbnailPath = Path.Combine(thumbnailbasePath, thumbnailFileName);
            // The result is null when the thumbnail is missing or when T cannot hold a FileStream;
            // otherwise the caller gets an open read stream and must dispose it.
            T retVal = default(T);
            if (File.Exists(thumbnailPath))
            {
                retVal = File.OpenRead(thumbnailPath) as T;
            }
            return retVal;
        }

        async Task<string> IWindowsStorageWrapper.GetAnalyticsLogsFolder()
        {
            var folderInfo = await WorkingFolders.Instance.AnalyticsLogsFolder();
            // Returns only the full path of the folder given by the public overload's source.
            return folderInfo.FullName;
        }

        public async Task<bool> CreateDatabaseFile(string fileName)
        {
            // Null or empty names are rejected without touching the disk.
            if (string.IsNullOrEmpty(fileName))
            {
                return false;
            }
            try
            {
                var currentDatabasesFolder = await WorkingFolders.Instance.CurrentDatabasesFolder();
                // GetFileName strips any directory part, so "C:\x\books.db" always becomes
                // databases\books.db.
                var newFilePath = Path.Combine(currentDatabasesFolder.FullName, Path.GetFileName(fileName));
                // File.Create truncates an existing file of the same name to zero bytes; the empty
                // using block only releases the handle at once.
                using (var fstream = File.Create(newFilePath))
                {

                }
                return true;
            }
            catch (Exception)
            {
                LoggerFactory.Logger.LogError(@"Error while creatin db file:" + fileName);
                return false;
            }
        }

        async Task IWindowsStorageWrapper.CreateTempFolderAsync(string iconsFolder)
        {
            // Creates or reuses the temporary subfolder and discards the returned DirectoryInfo.
            await this.CreateTempFolderAsync(iconsFolder);
        }

        public async Task<string> GenerateProductId(string filePath)
        {
            using (MD5 md5 = MD5.Create())
            {
                // The file name without extension is the fallback ID, so an unreadable
                // "C:\docs\manual.pdf" yields "manual" and only logs the failure.
                var prodId = Path.GetFileNameWithoutExtension(filePath);
                try
                {
                    using (var stream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                    {
                        md5.ComputeHash(stream);
                        var prodIdBuff = md5.Hash;
                        // The product ID becomes the DeviceUtils string form of the file content's
                        // MD5, so two identical files get the same ID wherever they are stored.
                        await Task.Run(() => prodId = DeviceUtils.ByteArrayToString(prodIdBuff));
                        stream.Flush();
                    }
                }
                catch
                {
                    LoggerFactory.Logger.LogError("Failed getting MD5 of file:" + filePath);
                }
                return prodId;
            }
        }

        public async Task<bool> CopyUserPdfMetaFilesForContent(string prodId, string metaData)
        {
            var currentFolder = WorkingFolders.Instance.TemporaryFolder.FullName;
            // Builds a package folder temp\{prodId} with the same var\data layout as an unpacked
            // download, matching what the Copy methods read when given prodId as packageLocation.
            var tempFolderDir = Directory.CreateDirectory(Path.Combine(currentFolder, prodId));

            Directory.CreateDirectory(Path.Combine(tempFolderDir.FullName, "var", "data", "bookImages"));
            var pageImagesFolder = Directory.CreateDirectory(Path.Combine(tempFolderDir.FullName, "var", "data", "pageimages"));
            var bookDataFolder = Directory.CreateDirectory(Path.Combine(tempFolderDir.FullName, "var", "data", "books"));
            Directory.CreateDirectory(Path.Combine(pageImagesFolder.FullName, prodId));

            // Named {prodId}_snapshot.json, so it falls under the *.json patterns used by the
            // enhanced content and meta installer copy methods.
            var fileName = prodId + "_snapshot.json";
            if (Directory.Exists(bookDataFolder.FullName))
            {
                // CreateText overwrites any earlier snapshot and writes UTF-8; the metadata string
                // is written unchanged.
                using (
                    StreamWriter newTask =
                        File.CreateText(Path.Combine(bookDataFolder.FullName, fileName)))
                {
                    await newTask.WriteAsync(metaData);
                }

                return true;
            }

            return false;
        }

        public async Task<bool> CopyUserPdfFilesForContent(string prodId, string sourcePath)
        {
            var currentFolder = WorkingFolders.Instance.TemporaryFolder.FullName;
            var tempFolderDir = Directory.CreateDirectory(Path.Combine(currentFolder, prodId));
            var pdfBookFolder = Directory.CreateDirectory(Path.Combine(tempFolderDir.FullName, "var", "data", "books"));

            // The PDF is stored as {prodId}.pdf in var\data\books, the location
            // CopyBookFilesForContent moves it from; the source file is copied with overwrite and
            // left in place.
            var pdfName = prodId + @".pdf";
            if (Directory.Exists(pdfBookFolder.FullName))
            {
                var sourcePdf = new FileInfo(sourcePath);
                sourcePdf.CopyTo(Path.Combine(pdfBookFolder.FullName, pdfName), true);
                return true;
            }

            return false;
        }

        public async Task<string> GetTempFolderNameAsync(string partialPath)
        {
            // Creates the temporary subfolder if needed, so a path is only returned once it
            // exists.
            var tempFolder = await this.CreateTempFolderAsync(partialPath);

            return tempFolder.FullName;
        }

        public async Task<string> GetDatabasesFolder()
        {
            var folder = await WorkingFolders.Instance.CurrentDatabasesFolder();
            return folder.FullName;
        }

        public async Task<bool> RemoveFile(string fullFilePath)
        {
            try
            {
                // True only when a file existed and was deleted; a missing file or a failed,
                // logged delete both yield false.
                if (System.IO.File.Exists(fullFilePath))
                {
                    System.IO.File.Delete(fullFilePath);
                    return true;
                }
            }
            catch (Exception ex)
            {
                LoggerFactory.Logger.LogError(ex);
            }

            return false;
        }

        public async Task<bool> RemoveFolder(string fullFolderPath)
        {
            // A missing folder yields false, the same as a failed deletion, so callers cannot tell
            // the two apart.
            if (System.IO.Directory.Exists(fullFolderPath))
            {
                var deholderinfo = new DirectoryInfo(fullFolderPath);
                try
                {
                    await WorkingFolders.Instance.DeleteRecursively(deholderinfo);
                    return true;
                }
                catch (Exception ex)
                {
                    LoggerFactory.Logger.LogError(ex);
                    return false;
                }
            }
            return false;
        }

        public async Task<bool> CopyLocalCdsFiles(string packageLocation)
        {
            // Unlike the other package methods, packageLocation here is a full path to an archive
            // file; its contents are extracted into the data root, and the archive's own success
            // flag is returned.
            if (!File.Exists(packageLocation))
            {
                return false;
            }
            var dataFolder = WorkingFolders.Instance.DataRootFolder;
            var archive = new Archive();
            var retVal = archive.UnzipToFolder(packageLocation, dataFolder.FullName);
            return retVal;
        }

        public async Task<bool> FileIsInLocalCds(string fileName)
        {
            var localCdsFolder = await WorkingFolders.Instance.LocalCdsFolder();
            // Looks only at the top of the local cache folder for an exact file name.
            var filenamepath = Path.Combine(localCdsFolder.FullName, fileName);
            var result = File.Exists(filenamepath);
            return result;
        }

        public async Task GetFileFromCache(string fileName, object context, CancellationToken cancellationToken, Action<int> action)
        {
            var localCdsFolder = await WorkingFolders.Instance.LocalCdsFolder();
            var localFilePath = Path.Combine(localCdsFolder.FullName, fileName);
            // The cached file is copied into the temporary folder under the same name, where
            // download handling such as UnpackPackage reads files by name.
            var tempDestPath = Path.Combine(WorkingFolders.Instance.TemporaryFolder.FullName, fileName);
            using (var sourceStream = new FileStream(localFilePath, FileMode.Open,
                FileAccess.Read, FileShare.Read))
            {
                long totalDownloadedByte = 0;
                // The size is taken once up front; an empty file never enters the loop, so there
                // is no division by zero.
                long totalFileSize = sourceStream.Length;
                using (var destinationStream = new FileStream(tempDestPath, FileMode.Create,
                    FileAccess.Write))
                {
                    var buffer = new byte[1024 * 10];
                    // The token passed to each read and write is how cancellation is observed,
                    // which makes the returned task end as canceled rather than stopping silently
                    // as SaveDownloadedContent does.
                    var bytesRead = await sourceStream.ReadAsync(buffer, 0, buffer.Length, cancellationToken);
                    while (bytesRead > 0)
                    {
                        await destinationStream.WriteAsync(buffer, 0, bytesRead, cancellationToken);
                        totalDownloadedByte = totalDownloadedByte + bytesRead;
                        // Calculate percentage.
                        var percentage = ((float)totalDownloadedByte / totalFileSize) * 100;
                        // Update the UI progress control.
                        action((int)percentage);
                        bytesRead =
                            await sourceStream.ReadAsync(buffer, 0, buffer.Length, cancellationToken);
                    }
                    await destinationStream.FlushAsync(cancellationToken);
                }
            }
        }

        public async Task DeleteFilesFromLocalCds(string filenamePattern)
        {
            var localCdsFolder = await WorkingFolders.Instance.LocalCdsFolder();
            // filenamePattern may use * and ? wildcards, so for example "123*" removes every
            // cached file whose name starts with 123; no match deletes nothing.
            var filesToBeDeleted = localCdsFolder.GetFiles(filenamePattern);
            foreach (var fileToBeDeleted in filesToBeDeleted)
            {
                fileToBeDeleted.Delete();
            }
        }
    }
}

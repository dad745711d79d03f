using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using System.IO;

namespace Misc
{
    public class WorkingFolders
    {
        // Constants
        private const string     BOOKS_FOLDER = "Books";
        private const string DATABASES_FOLDER = "Databases";
        public  const string CURRENT_DATABASES = "file__0";  // Special name that soft links to some other folder in Databases folder
        private const string   INDEXES_FOLDER = "indexes";
        private const string      LOGS_FOLDER = "Logs";
        private const string    UPLOAD_FOLDER = "Upload";

        // Analytics on device
        private const string ANALYTICSLOGS_FOLDER = "Analytics";  // Upper-level folder for on-device analytics
        private const string JOURNAL_FOLDER = "Journal";  // Subfolders are per ProductId suffixed with local/server to differentiate between main library and search

        // Uplodaed folder content

        // Support uploads from multiple devices
        //     Upload folder contains subfolders per deviceId
        //         Each device Id contains items similar to iPad Upload folder
        //             Each such id folder has subfolders Logs, Database (DB) and Analytics

        // iPad Upload folder
        //  Database:   Just a database file. At the moment, only stores FUI information. Maybe, annotations in the future.
        //      Filename = Android Device Id + ".sqlite"
        private const string DB_FOLDER = "Database";

        //  Logs:  Contains various logs produced by Xamarin App. Avaialble as opt-in from Settings page
        //      Filenames  = Android Device Id + "_for_" + Crashes
        //                 = Android Device Id + "_for_" + Errors
        //                 = Android Device Id + "_for_" + Diagnostics
        //  Although these are basically DigitalZoom device sessions, they have their own format, standart Android definitions

        //  Analytics: Contain analytics logs. The purpose of this is to allow analysis of behavior on each device.
        //      Filename = Android Device Id + ".csv"
        //      If folder does not exist, the logging did not happen yet
        private const string ANALYTICS_FOLDER = "Analytics";


        // Cache folder - Common structure:
        //  Cache---------------------------
        //          +-productId
        //          +-productId
        //
        // Cache for the page image files
        private const string CACHE_FOLDER     = "cache";
        // Cache for Data Services files. Presently used for PublicationJson files downloading (see Catalog.DownloadBookJsonInfo@GetLocalResourceFolder method).
        private const string CDS_FOLDER = "cds";


        /// <summary>
        /// This is a single shared instance, created once when the type initializes. The protected
        /// constructor keeps other code on Instance while still allowing subclasses.
        /// </summary>
        private static readonly WorkingFolders _workingFolders = new WorkingFolders();
        public  static WorkingFolders Instance
        {
            get
            {
                return _workingFolders;
            }
        }

        protected WorkingFolders()
        {
        }

        // Below folders do not exist. We store it in internal device storage that is cleared by
        //     the OS when the app is deleted
        internal DirectoryInfo TemporaryFolder
        {
            get
            {
                // The system temp path normally exists already. The check only creates it if it is
                // absent.
                CreateFolderIfNotExists(System.IO.Path.GetTempPath());
                return new DirectoryInfo(System.IO.Path.GetTempPath());  // current max 4k, need more then 600 for a book
            }
        }

        // In Android, this is internal device storage
        //              Available only to the app
        //              When app is deleted, all the files are deleted.
        public DirectoryInfo IsolatedFolder
        {
            get
            {
                // A new DirectoryInfo is built on every access, and the folder is created if
                // missing. Every read of DataRootFolder touches the disk. Example path:
                // ApplicationData\Evvezo.TextBooks.
                DirectoryInfo di = new DirectoryInfo(Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Evvezo.TextBooks"));
                CreateFolderIfNotExists(di.FullName);
                return di;
            }
        }



        // Root folder for persisted data
        // GetExternalFilesDir(null) == Root folder of the device in the removable drive (SD card).
        //      Currently, looks like app keeps the data up to 1 week after deletion.
        //      At the moment, removable drives are not supported.
        // When analytics/issue reporting, it should be on backup service anyway.
        // Page images stored in SD Card will stay once the app is deleted, just artifact 
        //     and give an opportunity to page catching from SD Card.
        // Plan: Store page images in Local App Data/DigitalZoomStudio and move images to RemovableStorage/DigitalZoomStudio
        //     at joint of catalog database after opportunistic permissions are granted.
        public DirectoryInfo DataRootFolder
        {
            get
            {
                return IsolatedFolder;
            }
        }

        // Folder for working with analytics. Keep everything below in it.
        public async Task<DirectoryInfo> AnalyticsLogsFolder()
        {
            DirectoryInfo dirInfo = null;

            // dirInfo is assigned inside the background task. It is read only after the await, so
            // the caller always sees the value set there. The folder name is the literal
            // "Analytics", which matches ANALYTICSLOGS_FOLDER.
            await Task.Run(() => 
            {
                CreateFolderIfNotExists(DataRootFolder.FullName);
                if (!Directory.Exists(Path.Combine(DataRootFolder.FullName, "Analytics")))
                {
                    dirInfo = DataRootFolder.CreateSubdirectory("Analytics");
                }
                else
                {
                    dirInfo = new DirectoryInfo(Path.Combine(DataRootFolder.FullName, "Analytics"));
                }
            });
            return dirInfo;
        }


        // Folder to keep store minimal usage data for users
        public async Task<DirectoryInfo> JournalsFolder()
        {
            DirectoryInfo inFolder = await CreateFolder(DataRootFolder, JOURNAL_FOLDER);
            return inFolder;
        }

        // Folder to keep crash, status, diagnostic logs
        public async Task<DirectoryInfo> LogsFolder()
        {
            DirectoryInfo inFolder = await CreateFolder(DataRootFolder, LOGS_FOLDER);
            return inFolder;
        }

        // Folder that stores files pending upload
        public async Task<DirectoryInfo> UploadFolder()
        {
            DirectoryInfo inFolder = await CreateFolder(DataRootFolder, UPLOAD_FOLDER);
            return inFolder;
        }

        // Folder that stores log files pending upload to DZ server
        public async Task<DirectoryInfo> UploadLogsFolder()
        {
            DirectoryInfo inFolder = await CreateFolder(DataRootFolder, System.IO.Path.Combine(UPLOAD_FOLDER, LOGS_FOLDER));
            return inFolder;
        }

        // Folders that stores Analytics files pending upload to DZ server
        public DirectoryInfo CreateUploadLogsFolder()
        {
            // This is the synchronous twin of UploadLogsFolder, for callers that cannot await. The
            // layout is Upload\Logs.
            return CreateFolderBlocking(DataRootFolder, System.IO.Path.Combine(UPLOAD_FOLDER, LOGS_FOLDER));
        }

        // Folders that stores Analytics files pending upload to DZ server
        public DirectoryInfo CreateUploadAnalyticsFolder()
        {
            return CreateFolderBlocking(DataRootFolder, System.IO.Path.Combine(UPLOAD_FOLDER, "Analytics"));
        }

        // Folders that stores Db files pending upload to DZ server
        // Returns location of sqlite file and a name
        public DirectoryInfo CreateUploadDbFolder()
        {
            // The layout is Upload\Database under the data root.
            return CreateFolderBlocking(DataRootFolder, System.IO.Path.Combine(UPLOAD_FOLDER, DB_FOLDER));
        }

        /// <summary>
        /// The method has no await inside, so it runs synchronously on the caller's thread and
        /// returns an already-completed task. Callers get no background work from awaiting it. Disk
        /// access happens before the first await returns.
        /// </summary>
        public async Task<DirectoryInfo> CreateFolder(DirectoryInfo parent, string outFolderName)
        {
            return CreateFolderBlocking(parent, outFolderName);
        }

        // Blocking create - needed to create analytics upload folders
        private DirectoryInfo CreateFolderBlocking(DirectoryInfo parent, string outFolderName)
        {
            DirectoryInfo outFolder = null;
            // The parent is created first so that a removed root folder does not make
            // CreateSubdirectory fail.
            CreateFolderIfNotExists(parent.FullName);
            // outFolderName may hold several segments, such as Upload combined with Logs.
            // CreateSubdirectory creates every missing level in one call.
            if (!Directory.Exists(Path.Combine(parent.FullName, outFolderName)))
            {
                outFolder = parent.CreateSubdirectory(outFolderName);
            }
            else
            {
                outFolder = new DirectoryInfo(Path.Combine(parent.FullName, outFolderName));
            }
            return outFolder;
        }

        // Content Data

        // Main folder for downloaded books
        public async Task<DirectoryInfo> BooksFolder()
        {
            DirectoryInfo inFolder = await CreateFolder(DataRootFolder, BOOKS_FOLDER);
            return inFolder;
        }

        // Main folder for downloaded book databases
        public async Task<DirectoryInfo> DatabasesFolder()
        {
            DirectoryInfo inFolder = await CreateFolder(DataRootFolder, DATABASES_FOLDER);
            return inFolder;
        }

        // Folder where images/document files are downloaded
        public async Task<DirectoryInfo> CurrentDatabasesFolder()
        {
            DirectoryInfo dbFolder = await DatabasesFolder();
            // The path is Databases\file__0 under the data root. It is created as a plain folder
            // if absent.
            DirectoryInfo inFolder = await CreateFolder(dbFolder, CURRENT_DATABASES);
            return inFolder;
        }

        // Folder for Local Data Services (CDS) caching
        public async Task<DirectoryInfo> LocalCdsFolder()
        {
            DirectoryInfo inFolder = await CreateFolder(DataRootFolder, CACHE_FOLDER);
            // The path is cache\cds under the data root. Both levels are created on demand.
            DirectoryInfo cacheCdsFolder = await CreateFolder(inFolder, CDS_FOLDER);
            return cacheCdsFolder;
        }

        // Journal Per-book folders (limit files as much as possible)
        public async Task<DirectoryInfo> JournalFolder(string prodId)
        {
            DirectoryInfo inFolder = await CreateFolder(DataRootFolder, JOURNAL_FOLDER);
            // prodId becomes a path segment. A null value makes Path.Combine throw
            // ArgumentNullException.
            DirectoryInfo journalFolder = await CreateFolder(inFolder, prodId);
            return journalFolder;
        }

        // Location where image files are written - lowest common denominator is the rendered page images (eventually, limit to intrinsic sizes)
        public virtual async Task<DirectoryInfo> JournalImagesFolder(string prodId)
        {
            DirectoryInfo inFolder = await CreateFolder(DataRootFolder, JOURNAL_FOLDER);
            DirectoryInfo journalFolder  = await CreateFolder(inFolder, prodId);
            DirectoryInfo journalImagesFolder = await CreateFolder(journalFolder, "Images");
            return journalImagesFolder;
        }

        // Book Content Data
        // Android format: Data%folder%BOOKS%prodId%
        public async Task<DirectoryInfo> BookFolder(string prodId)
        {
            // The layout is Books\prodId under the data root. Both folders are created if missing.
            DirectoryInfo inFolder = await BooksFolder();
            DirectoryInfo bookFolder = await CreateFolder(inFolder, prodId);

            return bookFolder;
        }

        // Book Content Data
        // Android format: Data%folder%BOOKS%prodId%
        public async Task<string> BookFolderPath(string prodId)
        {
            DirectoryInfo inFolder = await BookFolder(prodId);

            return inFolder.FullName;
        }

        public async Task<DirectoryInfo> BookIndexesFolder(string prodId)
        {
            DirectoryInfo bookFolder = await BookFolder(prodId);
            // Can't proceed without the folder present
            CreateFolderIfNotExists(bookFolder.FullName);
            // The layout is Books\prodId\indexes.
            DirectoryInfo bookINdexFolder = await CreateFolder(bookFolder, INDEXES_FOLDER);
            return bookINdexFolder;
        }

        // Delete all folders inside current folder, but keep all files
        public async Task DeleteAllFolders(DirectoryInfo inFolder)
        {
            // Each subfolder is deleted with DirectoryInfo.Delete(true), which also removes the
            // files and folders it holds. Files directly inside inFolder are kept. Folders deleted
            // before the first failure stay deleted,
            // and the exception surfaces when the task is awaited.
            await Task.Run(() =>
            {
                DirectoryInfo[] subFolders = inFolder.GetDirectories();
                // Delete all subdirectories
                foreach (DirectoryInfo dirInfo in subFolders)
                {
                    dirInfo.Delete(true);
                }
            });
        }


        // Delete all folders, subfolders, and files
        public async Task DeleteRecursively(DirectoryInfo inFolder)
        {
            // The order matters because every Delete here is non-recursive. Files go first, then
            // each subfolder is emptied and removed, and only then the folder itself. If any step
            // is skipped or reordered, inFolder.Delete() throws because the folder is not empty.
            await DeleteAllFiles(inFolder);

            // Task.Run with an async lambda uses the Func<Task> overload, which unwraps the inner
            // task. Awaiting it therefore waits for all nested deletions, not just the first
            // await.
            await Task.Run(async () =>
            {                
                DirectoryInfo[] subFolders = inFolder.GetDirectories();
                // Delete all subdirectories
                if (subFolders.Length > 0)
                {
                    foreach (DirectoryInfo subFolder in subFolders)
                    {
                        // Subfolders are handled one at a time. A failure in one stops the walk,
                        // and the folders after it are left in place.
                        await DeleteRecursively(subFolder);
                    }
                }
                inFolder.Delete();
            });
        }


        // Will not delete folder
        public async Task CopyRecursivelly(DirectoryInfo source, DirectoryInfo dest)
        {
            // Copy all files first
            await CopyAllFiles(source, dest);

            // The destination is merged into, never cleared. Files with the same name are
            // overwritten, and files that exist only in dest are kept. Subfolders are walked one
            // at a time, in the same unwrapped Task.Run form as DeleteRecursively.
            await Task.Run(async () =>
            {
                DirectoryInfo[] subFoldersSource = source.GetDirectories();
                // Copy all subdirectories
                if (subFoldersSource.Length > 0)
                {
                    foreach (DirectoryInfo subFolderSource in subFoldersSource)
                    {
                        // Create dest subfolders if needed
                        if (!Directory.Exists(Path.Combine(dest.FullName, subFolderSource.Name)))
                        {
                            DirectoryInfo subFolderDest = dest.CreateSubdirectory(subFolderSource.Name);
                            await CopyRecursivelly(subFolderSource, subFolderDest);
                        }
                        else
                        {
                            DirectoryInfo subFolderDest = new DirectoryInfo(Path.Combine(dest.FullName, subFolderSource.Name));
                            await CopyRecursivelly(subFolderSource, subFolderDest);
                        }

                    }
                }
            });
        }


        // Copy all files, but keep all folders in current folder
        public async Task CopyAllFiles(DirectoryInfo inFolder, DirectoryInfo outFolder)
        {
            await Task.Run(() =>
            {
                // Create dest folder
                CreateFolderIfNotExists(outFolder.FullName);
                // Copy all files
                FileInfo[] files = inFolder.GetFiles();
                foreach (FileInfo file in files)
                {
                    // The overwrite flag is true, so an existing file with the same name in
                    // outFolder is replaced instead of throwing. Only files directly inside
                    // inFolder are copied, not those in subfolders.
                    file.CopyTo(Path.Combine(outFolder.FullName, file.Name), true);
                }
            });
        }

        // Delete all files in current folder, but keep all folders
        public async Task DeleteAllFiles(DirectoryInfo inFolder)
        {
            await Task.Run(() =>
            {
                // Delete all files
                FileInfo[] files = inFolder.GetFiles();
                foreach (FileInfo file in files)
                {
                    file.Delete();
                }
            });
        }

        public async Task<bool> DoesFileExists(DirectoryInfo inFolder, string fileName)
        {
            // File.Exists returns false, rather than throwing, for missing, inaccessible or
            // malformed paths. A null fileName still throws from Path.Combine, and that surfaces
            // at the await.
            bool wasFound = await Task.Run(() =>
                    {
                        string thisFile = Path.Combine(inFolder.FullName, fileName);
                return File.Exists(thisFile);
            });

            return wasFound;
        }

        public async Task<bool> DoesFolderExists(DirectoryInfo inFolder, string folderName)
        {
            bool wasFound = await Task.Run(() =>
            {
                string thisFolder = Path.Combine(inFolder.FullName, folderName);

                // Directory.Exists likewise returns false when the path cannot be accessed.
                return Directory.Exists(thisFolder);
            });

            return wasFound;
        }

        // Utility to create folder
        public void CreateFolderIfNotExists(string path)
        {
            // Directory.CreateDirectory creates all missing parent folders. It does nothing when
            // the path already exists, so the check only skips that call.
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
        }
    }
}

/*
 * Installs a downloaded search-index package for one product through the IPackageInstaller steps.
 * The constructor takes the product id, package location and file name from the ticket, and
 * resolves the product's book folder. The async steps then copy the index files, report a
 * completed BookData with IndexAvailable set and nothing written to the database, clean up the
 * package, and check the installed files. Every storage call goes through
 * WindowsStorageWrapperFactory.GetWrapper().
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Misc;
using Evvezo.ContentDelivery.Model;
using Evvezo.ContentDelivery.Ootbe;

namespace Evvezo.ContentDelivery.Processing
{
    public class SearchIndexInstaller : IPackageInstaller
    {
        private string _prodId;
        private string _packageLocation;
        private string _destinationLocationName;
        private string _packageFileName;

        public SearchIndexInstaller(BaseDownloadTicket ticket)
        {
            _prodId = ticket.ProdId;
            _packageLocation = ticket.Package;
            // .Result blocks the constructing thread until the folder name is resolved; a failure
            // surfaces as an AggregateException thrown from the constructor.
            _destinationLocationName = WindowsStorageWrapperFactory.GetWrapper().GetBookFolderNameAsync(_prodId).Result;
            // Only the file-name part of the ticket's path is kept; cleanupPackageLocation passes
            // it along with the package location.
            _packageFileName = Path.GetFileName(ticket.FileName);
        }

        public string ProdId
        {
            get
            {
                return _prodId;
            }
        }

        public string PackageLocation
        {
            get
            {
                return _packageLocation;
            }
        }

        public string DestinationLocation
        {
            get
            {
                return _destinationLocationName;
            }
        }

        public async Task<bool> copyNeededFilesForContent()
        {
            LoggerFactory.Logger.LogInfo("Copying search index files for " + this.ToString());
            return await WindowsStorageWrapperFactory.GetWrapper().CopySearchIndexContent(_prodId, _packageLocation);
        }

        public async Task<BookData> setContentData(BookDownloadModel model)
        {
            LoggerFactory.Logger.LogInfo("No data to insert to db for " + ToString());
            // Completes without awaiting anything; the only result is a completion event with
            // IndexAvailable set to true.
            return new BookData(_prodId, BookDownloadEventType.Completed) { IndexAvailable = true };
        }

        public async Task<bool> cleanupPackageLocation()
        {
            LoggerFactory.Logger.LogInfo("Cleaning up search index files for " + this.ToString());
            return await WindowsStorageWrapperFactory.GetWrapper().CleanupTicketPackage(_packageFileName, _packageLocation);
        }
				
        /// <summary>
        /// Returns true only when the "indexes" subfolder of the book folder exists and holds all
        /// three named files. The &amp;&amp; operators short-circuit, so the first missing file
        /// skips the remaining checks.
        /// </summary>
        public async Task<bool> isInstallCompleted() 
        {
            string indexPath = Path.Combine(_destinationLocationName, "indexes");
            bool exists = await WindowsStorageWrapperFactory.GetWrapper().DoesFolderExists(indexPath);

            if (exists)
            {
                return  await WindowsStorageWrapperFactory.GetWrapper().DoesFileExists(indexPath, "_0.cfs") &&
                        await WindowsStorageWrapperFactory.GetWrapper().DoesFileExists(indexPath, "segments.gen") &&
                        await WindowsStorageWrapperFactory.GetWrapper().DoesFileExists(indexPath, "segments_3.txt");
            }

            return false;
        }
        
        public override string ToString()
        {
            // The type is printed first even though it is the last format argument ({3}).
            string strRep = String.Format("\nClassType:{3}\nProdId:{0}\nDestination:{1}\nPackage:{2}\n",
                                          ProdId, DestinationLocation, PackageLocation, GetType().ToString());
            return strRep;
        }
    }
}

/*
 * Declares an installer for one product's package at a known location: it copies the needed
 * content files, sets content data from a download model, cleans up the location and reports
 * completion.
 */
using Evvezo.ContentDelivery.Model;
using System.Threading.Tasks;

namespace Evvezo.ContentDelivery.Processing
{
    public interface IPackageInstaller
    {
        string ProdId { get; }

        string PackageLocation { get; }

        Task<bool> copyNeededFilesForContent();

        Task<BookData> setContentData(BookDownloadModel model);

        Task<bool> cleanupPackageLocation();

        Task<bool> isInstallCompleted();
    }
}

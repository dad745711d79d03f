using System;
using System.IO;
using System.Threading.Tasks;
using Evvezo.ContentDelivery.Model;
using Evvezo.ContentDelivery.Ootbe;
using Evvezo.DataAccess;
using Misc;

namespace Evvezo.ContentDelivery.Processing
{
	/// <summary>
	/// Installs a book's content package: moves the PDF and its page thumbnails into the book
	/// folder and marks the book installed in both databases, or failed when the package is not an
	/// archive or holds no PDF.
	/// </summary>
	public class ContentInstaller : IPackageInstaller
	{
		#region Fields

		readonly string _prodId;

		readonly string _packageLocation;

		readonly string _packageFileName;
		#endregion

		#region Constructors

		public ContentInstaller(BaseDownloadTicket ticket)
		{
			_prodId = ticket.ProdId;
			_packageLocation = ticket.Package;
			_packageFileName = Path.GetFileName(ticket.FileName);
		}

		/// <summary>
		/// Used for user-supplied PDFs, staged in a temporary folder named after the product id.
		/// </summary>
		public ContentInstaller(string prodId)
		{
			_prodId = prodId;
			_packageLocation = prodId;
			_packageFileName = string.Empty;
		}
		#endregion

		#region Properties
		public string ProdId
		{
			get { return _prodId; }
		}

		public string PackageLocation
		{
			get { return _packageLocation; }
		}
		#endregion

		#region Others
		public async Task<bool> copyNeededFilesForContent()
		{
			LoggerFactory.Logger.LogInfo("Copying content files for " + ToString());
			return await WindowsStorageWrapperFactory.GetWrapper().CopyBookFilesForContent(_prodId, _packageLocation);
		}

		/// <summary>
		/// BookPath is the PDF's path from the Books folder on, like the thumbnail path the meta
		/// installer stores, so callers prefix it with the application data folder. A package that
		/// left no PDF in the book folder (none inside, or no archive at all) marks the book failed
		/// and throws, so the download manager reports the install failed.
		/// </summary>
		public async Task<BookData> setContentData(BookDownloadModel model)
		{
			LoggerFactory.Logger.LogInfo("Setting content data for " + ToString());
			bool installed = await isInstallCompleted();
			string bookState = EnumStringValue.GetStringValue(installed ? BookState.BookInstalled : BookState.Failed);
			ContentManagerStore.Instance.UpdateContentDAOByProductID(_prodId, "status", bookState);
			BookReaderStore.Instance.UpdateContentDAOByProductID(_prodId, "status", bookState);
			if (!installed)
			{
				throw new FileNotFoundException("The content package held no PDF for " + _prodId);
			}

			string bookFile = Path.Combine(await WindowsStorageWrapperFactory.GetWrapper().GetBookFolderNameAsync(_prodId), _prodId + ".pdf");
			string booksPart = Path.DirectorySeparatorChar + "Books" + Path.DirectorySeparatorChar;
			string bookPath = bookFile.Substring(bookFile.IndexOf(booksPart, StringComparison.OrdinalIgnoreCase));

			return new BookData(_prodId, BookDownloadEventType.BOOK_DOWNLOAD_COMPLETE)
			{
				State = bookState,
				BookPath = bookPath
			};
		}

		public async Task<bool> cleanupPackageLocation()
		{
			LoggerFactory.Logger.LogInfo("Cleaning up content files for " + ToString());
			return await WindowsStorageWrapperFactory.GetWrapper().CleanupTicketPackage(_packageFileName, _packageLocation);
		}

		/// <summary>
		/// Installation is complete once the book's PDF is in its folder.
		/// </summary>
		public async Task<bool> isInstallCompleted()
		{
			return await WindowsStorageWrapperFactory.GetWrapper().DoesBookFileExistsAsync(_prodId);
		}

		public override string ToString()
		{
			var returnString = string.Format("\nClassType:{2}\nProdId:{0}\nPackage:{1}\n", ProdId, PackageLocation, GetType());
			return returnString;
		}
		#endregion
	}
}

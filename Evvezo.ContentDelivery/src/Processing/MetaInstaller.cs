/*
 * Installs a downloaded book's metadata and records the book in two local data stores.
 * setContentData reads <prodId>_snapshot.json from the book folder, so the files must already be
 * in place, as copyNeededFilesForContent arranges. It also reads the cover JSON held in device
 * settings. It then writes a content row with attribute values to ContentManagerStore, and a
 * second content row with its table of contents and page rows to BookReaderStore. It returns a
 * BookData for the finished download. isInstallCompleted checks for the snapshot and thumbnail
 * files that step relies on, and cleanupPackageLocation removes the package afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using AppResources.Localized;
using Evvezo.ContentDelivery.Model;
using Evvezo.ContentDelivery.Ootbe;
using Misc;
using Evvezo.DataAccess;
using Evvezo.DataAccess.BookReader;
using Newtonsoft.Json;


namespace Evvezo.ContentDelivery.Processing
{
	public class MetaInstaller : IPackageInstaller
	{

		#region Fields

		readonly string _prodId;

		readonly string _packageLocation;

		readonly string _destinationLocation;

		readonly string _packageFileName;

		/// <summary>
		/// Book data carried by a cover download ticket; when not null, each non-null entry parsed
		/// from it becomes an attribute row of the content.
		/// </summary>
		readonly dynamic _bookData;

		bool _isOOBE;

		bool _isUserPdf;
		#endregion

		#region Constructors

		/// <summary>
		/// Builds an installer from a download ticket; the book folder is resolved once here by
		/// blocking on the storage wrapper.
		/// </summary>
		public MetaInstaller(BaseDownloadTicket ticket)
		{
			_prodId = ticket.ProdId;
			_packageLocation = ticket.Package;
			_destinationLocation = WindowsStorageWrapperFactory.GetWrapper().GetBookFolderNameAsync(_prodId).Result;
			_packageFileName = Path.GetFileName(ticket.FileName);
			var coverTicket = ticket as CoverDownloadTicket;
			_bookData = coverTicket.BookData;
			_isOOBE = ticket.FromOotbe;
		}



		/// <summary>
		/// Builds an installer from a product id alone: the id also serves as the package location,
		/// there is no package file name, no ticket book data and no OOBE flag.
		/// </summary>
		public MetaInstaller(string prodId)
		{
			_prodId = prodId;
			_packageLocation = prodId;
			_destinationLocation = WindowsStorageWrapperFactory.GetWrapper().GetBookFolderNameAsync(_prodId).Result;
			_packageFileName = string.Empty;
			_bookData = null;
			_isOOBE = false;
			_isUserPdf = true;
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

		public string DestinationLocation
		{
			get { return _destinationLocation; }
		}
		#endregion

		#region Others
		public async Task<bool> copyNeededFilesForContent()
		{
			LoggerFactory.Logger.LogInfo("Copying meta files for " + ToString());
			bool retVal = await WindowsStorageWrapperFactory.GetWrapper().CopyFilesForMetaInstaller(_prodId, _packageLocation);
			return retVal;
		}

		public async Task<BookData> setContentData(BookDownloadModel model)
		{
			BookData bookData = await setContentData(model, BookKind.Book);
			return bookData;
		}

		/// <summary>
		/// Reads the snapshot JSON, then runs two separate transactions, one on ContentManagerStore
		/// and one on BookReaderStore. Each creates its own content row, and contentId is
		/// overwritten by the second. The returned BookData carries the BookReaderStore id.
		/// </summary>
		public async Task<BookData> setContentData(BookDownloadModel model, BookKind bookKind)
		{
			LoggerFactory.Logger.LogInfo("Inserting meta data for " + ToString());
			string jsonFilePath = _prodId + "_snapshot.json";

			List<string> listBookHeader;

			listBookHeader = await WindowsStorageWrapperFactory.GetWrapper().GetFileContentsAsText(_destinationLocation, jsonFilePath);
			// Only the first entry returned for the snapshot file is parsed as the JSON document.
			string jsonString = listBookHeader.FirstOrDefault();
			var metaReader = new BookMetaDataReader(jsonString);

			string thumbnailDir = Path.Combine(_destinationLocation, "thumbnails");
			// This assumes the book folder path contains a Books folder; if it does not, IndexOf
			// returns -1 and Substring throws. Only the part from it onward is stored, which keeps
			// the path relative to the storage root.
			int index = thumbnailDir.IndexOf(Path.DirectorySeparatorChar + "Books" + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
			string thumbnailDirPart = thumbnailDir.Substring(index);
			ContentManagerStore cms = ContentManagerStore.Instance;


			string bookState = EnumStringValue.GetStringValue(BookState.Downloaded);

			string bookKindString = Enumerations.BookKindDescription[bookKind];

			StringBuilder sb = new StringBuilder(thumbnailDirPart);
			// For product "P1" this appends "\P1_thumbnail_100.jpg", the same file name
			// isInstallCompleted looks for in the thumbnails folder.
			sb.AppendFormat("\\{0}_thumbnail_{1}.jpg", _prodId, 100);

			string thumbnailFilePath = sb.ToString();


			int contentId = 0;
			// Fixed activity id that links an OOBE book to its activity in both stores.
			int activityId = 1;
			// The cover JSON for this product is kept in device settings under
			// "cover_<prodId>.json" and read here as a dynamic object, so each property below is
			// null when absent.
			string bookMetaData = DeviceUtils.GetValue("cover_" + _prodId + ".json");
			dynamic bookDataContent = new JsonSerializer().Deserialize(new JsonTextReader(new StringReader(bookMetaData)));
			cms.GetDataStore().ExecuteStatementInTransaction(() =>
			{
				// ContentManagerStore gets both the thumbnail file path and the thumbnails folder
				// part; the BookReaderStore row below gets only the folder part.
				contentId = cms.CreateContentDAO(metaReader.BookTitle, (int)Evvezo.DataAccess.ContentTypeEnum.Book,
												 "PDF", bookState, thumbnailFilePath,
												thumbnailDirPart, _prodId, metaReader.CreatedDate,
												metaReader.CreatedDate, bookKindString, _prodId);
				if (_isOOBE)
				{
					cms.CreateActivityContentDAO(activityId, contentId);
				}
				if (metaReader.PublisherName != null)
				{
					cms.CreateAppContentAvDAO("publisher", metaReader.PublisherName, contentId);
				}
				if (metaReader.ISBN != null)
				{
					cms.CreateAppContentAvDAO("isbn", metaReader.ISBN, contentId);
				}

				// Each known cover property is stored as a name/value attribute only when present.
				// The value is converted to string through the dynamic assignment; "course" and
				// "term" are stored under the names "publisherCourse" and "publisherTerm".
				if (bookDataContent != null && bookDataContent.documentType != null)
				{
					string documentType = bookDataContent.documentType;
					cms.CreateAppContentAvDAO("documentType", documentType, contentId);
				}

				if (bookDataContent != null && bookDataContent.videoLinkCount != null)
				{
					string totalVideo = bookDataContent.videoLinkCount;
					cms.CreateAppContentAvDAO("videoLinkCount", totalVideo, contentId);
				}

				if (bookDataContent != null && bookDataContent.webLinkCount != null)
				{
					string totalWeblink = bookDataContent.webLinkCount;
					cms.CreateAppContentAvDAO("webLinkCount", totalWeblink, contentId);
				}

				if (bookDataContent != null && bookDataContent.audioLinkCount != null)
				{
					string totalAudioLink = bookDataContent.audioLinkCount;
					cms.CreateAppContentAvDAO("audioLinkCount", totalAudioLink, contentId);
				}

				if (bookDataContent != null && bookDataContent.glossaryLinkCount != null)
				{
					string glossaryLinkCount = bookDataContent.glossaryLinkCount;
					cms.CreateAppContentAvDAO("glossaryLinkCount", glossaryLinkCount, contentId);
				}

				if (bookDataContent != null && bookDataContent.smartTagImportantCount != null)
				{
					string smartTagImportantCount = bookDataContent.smartTagImportantCount;
					cms.CreateAppContentAvDAO("smartTagImportantCount", smartTagImportantCount, contentId);
				}

				if (bookDataContent != null && bookDataContent.smartTagDefinitionCount != null)
				{
					string smartTagDefinitionCount = bookDataContent.smartTagDefinitionCount;
					cms.CreateAppContentAvDAO("smartTagDefinitionCount", smartTagDefinitionCount, contentId);
				}

				if (bookDataContent != null && bookDataContent.figureCount != null)
				{
					string figureCount = bookDataContent.figureCount;
					cms.CreateAppContentAvDAO("figureCount", figureCount, contentId);
				}

				if (bookDataContent != null && bookDataContent.tableCount != null)
				{
					string tableCount = bookDataContent.tableCount;
					cms.CreateAppContentAvDAO("tableCount", tableCount, contentId);
				}

				if (bookDataContent != null && bookDataContent.spotlightCount != null)
				{
					string spotlightCount = bookDataContent.spotlightCount;
					cms.CreateAppContentAvDAO("spotlightCount", spotlightCount, contentId);
				}

				if (bookDataContent != null && bookDataContent.course != null)
				{
					string courseTitle = bookDataContent.course;
					cms.CreateAppContentAvDAO("publisherCourse", courseTitle, contentId);
				}

				if (bookDataContent != null && bookDataContent.term != null)
				{
					string term = bookDataContent.term;
					cms.CreateAppContentAvDAO("publisherTerm", term, contentId);
				}



				if (_bookData != null)
				{
					Dictionary<string, object> dictionary = metaReader.ParseBookData(_bookData);
					foreach (string strKey in dictionary.Keys)
					{
						if (dictionary[strKey] != null)
						{
							string strValue;
							// Non-string values such as numbers are stored using Convert.ToString,
							// so every attribute is kept as text.
							if (!(dictionary[strKey] is string))

								strValue = Convert.ToString(dictionary[strKey]);

							else
								strValue = (string)dictionary[strKey];
							cms.CreateAppContentAvDAO(strKey, strValue, contentId);
						}
					}
				}

				return true;
			});

			BookReaderStore brs = BookReaderStore.Instance;
			brs.GetDataStore().ExecuteStatementInTransaction(() =>
			{
				contentId = brs.CreateContentDAO(metaReader.BookTitle, (int)Evvezo.DataAccess.ContentTypeEnum.Book,
												 "PDF", bookState, thumbnailDirPart, _prodId, metaReader.CreatedDate,
												metaReader.CreatedDate, bookKindString, _prodId);
				if (_isOOBE)
				{
					brs.CreateAppContentDAO(contentId, activityId);
				}

				// Table of contents entries and the page label map from the snapshot become
				// section and page rows tied to the new BookReaderStore content id.
				List<TocEntry> tocEntries = metaReader.getTableOfContentsasList();
				Dictionary<int, PageInfo> labelsMap = metaReader.PdfLabels;
				addTocToDb(tocEntries, labelsMap, contentId);
				return true;
			});
			var bookData = new BookData(_prodId, BookDownloadEventType.Completed)
			{
				State = bookState,
				UniqueId = contentId,
				Title = metaReader.BookTitle,
				ImagePath = thumbnailFilePath.ToString()
			};
			bookData.Kind = bookKind; //Set book kind

			// The anonymous object is serialized and parsed back into dynamic JSON, the shape
			// UpdateUsersFromPubSubSync receives here.
			var notificationData = new
			{
				user_id = DeviceUtils.UserId,
				email = DeviceUtils.GetValue("UserEmailKey"),
				collectionOrShelf = Strings.PDFViewerPage_LoadTopBar_My_Content,
				productId = _prodId,
				productVersion = 1,
				books_coming_from_oob = 1
			};
			string jsonString1 = JsonConvert.SerializeObject(notificationData);
			dynamic bookData1 = JsonConvert.DeserializeObject(jsonString1);
			CustomDataStore.Instance.UpdateUsersFromPubSubSync(DeviceUtils.UserId, bookData1);

			return bookData;
		}

		/// <summary>
		/// Creates a section row for each TOC entry in order. A section's pages run from its
		/// entry's PDF page up to the next entry's page, so each section's pages are gathered only
		/// once the following entry is seen. All page rows are written after every section exists,
		/// with a fixed value of 0.5 for the last argument.
		/// </summary>
		private void addTocToDb(List<TocEntry> tocEntries, Dictionary<int, PageInfo> labelsMap, long contentId)
		{
			int prevSectionStartPage = -1;
			int prevSectionId = -1;
			List<ContentPageDAO> contentPages = new List<ContentPageDAO>();
			BookReaderStore brs = BookReaderStore.Instance;
			// Example: entries at pages 1, 5 and 12. The first pass gets no pages, since there is
			// no previous section yet. The second writes pages 1–4 to the first section, the third
			// writes pages 5–11 to the second, and the call after the loop covers the third.
			foreach (var entry in tocEntries)
			{
				int id = brs.CreateContentSectionDAO(entry.Name, entry.TypeShortName, entry.TypeNumber, (int)contentId, entry.Level);
				int sectionAbsolutePageNoEnd = entry.PdfPageNumber;

				List<ContentPageDAO> contentPagesForSection = getContentPageListForSection(prevSectionStartPage, labelsMap, (int)contentId, prevSectionId, sectionAbsolutePageNoEnd);
				contentPages.AddRange(contentPagesForSection);
				prevSectionStartPage = entry.PdfPageNumber;
				prevSectionId = id;
			}
			// The last section ends at labelsMap.Count + 1, so with labels keyed 1..N it runs
			// through page N; with 50 labels and a last entry at page 40, pages 40–50 are written.
			List<ContentPageDAO> lastContentPages = getContentPageListForSection(prevSectionStartPage, labelsMap, (int)contentId, prevSectionId, (labelsMap.Count + 1));
			contentPages.AddRange(lastContentPages);


			foreach (var cp in contentPages)
			{
				brs.CreateContentPageDAO(cp.Absolute_page_number, cp.Page_label, cp.Content_section_id, cp.Artbox_left_pos, cp.Artbox_top_pos, cp.Artbox_width, cp.Artbox_height, 0.5);

			}
		}

		/// <summary>
		/// Returns page rows for the half-open range [prevSectionStartPage,
		/// sectionAbsolutePageNoEnd) taken from the label map, assigned to sectionId. Pages with no
		/// entry in the map are skipped, and the list stays empty when the end does not exceed the
		/// start.
		/// </summary>
		private List<ContentPageDAO> getContentPageListForSection(int prevSectionStartPage, Dictionary<int, PageInfo> labelsMap, int contentId, int sectionId, int sectionAbsolutePageNoEnd)
		{
			// Logged before the negative-start check, so the first call per book logs a count even
			// though it writes nothing.
			LoggerFactory.Logger.LogInfo(string.Format("Write {0} pages", sectionAbsolutePageNoEnd - prevSectionStartPage));
			List<ContentPageDAO> returnValue = new List<ContentPageDAO>();

			// A start below zero means no previous section exists: the first TOC entry's call and
			// a book with no entries both end here.
			if (prevSectionStartPage < 0)
			{
				return returnValue;
			}
			for (int i = prevSectionStartPage; i < sectionAbsolutePageNoEnd; i++)
			{
				if (labelsMap.ContainsKey(i))
				{
					PageInfo pageInfo = labelsMap[i];
					var contentPage = new ContentPageDAO();
					contentPage.Absolute_page_number = i;
					// Art box position and size are copied from the page's own info so the reader
					// row keeps the same page geometry.
					contentPage.Artbox_height = pageInfo.Page.AH;
					contentPage.Artbox_left_pos = pageInfo.Page.AX;
					contentPage.Artbox_top_pos = pageInfo.Page.AY;
					contentPage.Artbox_width = pageInfo.Page.AW;
					contentPage.Content_section_id = sectionId;
					contentPage.Id = 0;
					contentPage.Page_label = pageInfo.Label;
					returnValue.Add(contentPage);
				}
			}
			return returnValue;
		}

		public async Task<bool> cleanupPackageLocation()
		{
			LoggerFactory.Logger.LogInfo("Cleaning up meta files for " + ToString());
			return await WindowsStorageWrapperFactory.GetWrapper().CleanupTicketPackage(_packageFileName, _packageLocation);
		}

		/// <summary>
		/// Install counts as complete only when the thumbnails folder, the 100 thumbnail inside it
		/// and the snapshot JSON in the book folder all exist; the checks stop at the first one
		/// missing.
		/// </summary>
		public async Task<bool> isInstallCompleted()
		{
			string thumbnailDir = Path.Combine(_destinationLocation, "thumbnails");
			if (await WindowsStorageWrapperFactory.GetWrapper().DoesFolderExists(thumbnailDir))
			{
				if (await WindowsStorageWrapperFactory.GetWrapper().DoesFileExists(thumbnailDir, _prodId + "_thumbnail_100.jpg"))
				{

					return await WindowsStorageWrapperFactory.GetWrapper().DoesFileExists(_destinationLocation, _prodId + "_snapshot.json");

				}
				else
					return false;
			}
			else
				return false;
		}

		/// <summary>
		/// Multi-line description used in the log messages of this class.
		/// </summary>
		public override string ToString()
		{
			var returnString = string.Format("\nClassType:{3}\nProdId:{0}\nDestination:{1}\nPackage:{2}\n", ProdId,
			                                 DestinationLocation, PackageLocation, GetType());
			return returnString;
		}




		#endregion
	}
}

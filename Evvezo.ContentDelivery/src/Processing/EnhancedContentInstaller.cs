using Evvezo.ContentDelivery.Download;
using Evvezo.ContentDelivery.Model;
using Evvezo.ContentDelivery.Ootbe;
using Evvezo.DataAccess;
using Evvezo.DataAccess.BookReader;
using Misc;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Evvezo.ContentDelivery.Processing
{
    /// <summary>
    /// EnhancedContentInstaller facilitate the copy from pcl storage over to WRT
    /// it will also insert in the BookReaderStore (Table 'Glossary and Definiton')
    /// </summary>
    public class EnhancedContentInstaller : IPackageInstaller
    {
        #region Fields
        private const string _iconsFolder = "Icons";
        private const string _enhancedcontent = "enhancedContent";

        private string _prodId;
        private string _packageLocation;
        private string _destinationLocation;
        private string _packageFileName;
        private Dictionary<string, int> _contentPages;
        #endregion

        #region Constructor
        public EnhancedContentInstaller(BaseDownloadTicket ticket)
        {
            _prodId = ticket.ProdId;
            _packageLocation = ticket.Package;
            // The constructor blocks on the storage call until the book folder name is known.
            _destinationLocation = WindowsStorageWrapperFactory.GetWrapper().GetBookFolderNameAsync(_prodId).Result;
            _packageFileName = Path.GetFileName(ticket.FileName);
        }


        /// <summary>
        /// Only the product id is set here. Package, destination and file name stay null, so
        /// isInstallCompleted throws from Path.Combine when it runs on an instance built this way.
        /// </summary>
        public EnhancedContentInstaller(String prodId)
        {
            _prodId = prodId;
        }
        #endregion


        #region IPackageInstaller Members
        public string ProdId { get { return _prodId; } }
        public string PackageLocation { get { return _packageLocation; } }
        public string DestinationLocation { get { return _destinationLocation; } }


        /// <summary>
        /// Will copy the needed files from the pkg to the Font location
        /// </summary>
        /// <returns></returns>
        public async Task<bool> copyNeededFilesForContent()
        {
            LoggerFactory.Logger.LogInfo("Copying enhanced content files for " + ToString());
            return await WindowsStorageWrapperFactory.GetWrapper().CopyFilesForEnhacedContent(_prodId, _packageLocation);
        }


        /// <summary>
        /// Insert Glossary data in BookReaderStore 
        /// </summary>
        public async Task SetGlossaryData()
        {
            await AddEnhancedContent(_prodId, filter: (p) => p.SmartLinkType == SmartLinkType.Glossary);
        }


        /// <summary>
        /// Parses and inserts into the BookReader Db the enhanced content entries
        /// </summary>
        /// <param name="_prodId"></param>
        /// <param name="filter"></param>
        /// <returns>
        /// Returns a HashSet with the distinct LinkIndicator paths for later processing
        /// </returns>
        private async Task<HashSet<string>> AddEnhancedContent(String _prodId, Predicate<Content> filter)
        {
            LoggerFactory.Logger.LogInfo("Inserting enhanced content data for " + ToString());

            var files = await WindowsStorageWrapperFactory.GetWrapper().GetEnhancedContentText(_prodId);

            var linkImagesURLs = new HashSet<string>();

            // Each file is handled on its own. A file that throws is logged and skipped, and its
            // links add nothing to the returned set. Files processed before it keep their database
            // rows.
            foreach (string f in files)
            {
                try
                {
                    var contentReader = new EnhancedContentReader(f, _prodId);

                    var contentList = contentReader
                        .Content
                        .Where(p => filter(p))
                        .ToList();

                    this.addEnhancedContentToDb(contentList, _prodId);

                    // Distintc Link indicator URL to cover for application repeated content
                    // NOTE the matching IconPath for a link indicator is not needed since the icons
                    // are stored with the same filename as specified in the URL
                    linkImagesURLs.UnionWith(
                        contentList
                            .Where(p => !String.IsNullOrEmpty(p.LinkIndicatorPath))
                            .Distinct()
                            .Select(x => x.LinkIndicatorPath));
                }
                catch (Exception e)
                {
                    LoggerFactory.Logger.LogError(e.Message + " : " + e.StackTrace);
                    continue;
                }
            }

            return linkImagesURLs;
        }


        /// <summary>
        /// Parse the json content from the file and add all enhanced content entries to BookReaderData
        /// </summary>
        /// <param name="model">BookDownloadModel</param>
        /// <returns>A BookData</returns>
        public async Task<BookData> setContentData(BookDownloadModel model)
        {
            // Here every content type is inserted and its icon paths collected. SetGlossaryData
            // passes a glossary-only filter and discards the returned paths, so it downloads no
            // icons.
            var linkImagesURLs = await AddEnhancedContent(_prodId, filter: p => true);
            await DownloadSmarlinkIcons(linkImagesURLs);

            return new BookData(_prodId, BookDownloadEventType.ContentDataProcessing)
            {
                EcAvailable = true
            };
        }


        /// <summary>
        /// Downloads the icons for the smartlinks
        /// </summary>
        /// <param name="linkImagesURLs">The icon paths to download</param>
        private async Task DownloadSmarlinkIcons(HashSet<string> linkImagesURLs)
        {
            // Create (or recreate) folder for temporary storage of the icons while they are downloaded
            await WindowsStorageWrapperFactory.GetWrapper().CreateTempFolderAsync(_iconsFolder);

            // Download each of the Link Indicator icons to a folder
            foreach (string smarlink in linkImagesURLs)
            {
                await DownloadSmarlinkImages(smarlink);
            }

            // Replacement runs whenever at least one path was collected, even if some or all
            // downloads produced no file.
            if (linkImagesURLs.Any())
            {
                // Replace original assets in place
                await CopyLinkImages();
            }

            // Cleanup temporary folder
            try
            {
                // A cleanup failure is only logged as a warning, so setContentData still returns
                // its BookData.
                await CleanupIconsLocation();
            }
            catch (Exception e)
            {
                LoggerFactory.Logger.LogWarning(e.ToString());
            }
        }


        /// <summary>
        /// Clean up temporary folder with downloaded icons
        /// </summary>
        /// <returns></returns>
        private async Task<bool> CleanupIconsLocation()
        {
            LoggerFactory.Logger.LogInfo("Cleaning up icon files for " + ToString());
            // An empty file name is passed together with the icons folder, so only the temporary
            // icons location is targeted.
            return await WindowsStorageWrapperFactory.GetWrapper().CleanupTicketPackage("", _iconsFolder);
        }


        /// <summary>
        /// Downloads the icon image
        /// </summary>
        /// <param name="smarlink">icon path</param>
        private async Task DownloadSmarlinkImages(string smarlink)
        {
            var downloader = new HttpDownloader();

            // A null or empty path produces no request.
            if (string.IsNullOrEmpty(smarlink))
                return;

            // Create the appropriate URL
            string urlToDownload;
            // A path starting with "http" in any case, which includes "https", is used as is. Any
            // other path is appended directly to ContentRootURL with no separator added.
            if (smarlink.IndexOf("http", StringComparison.CurrentCultureIgnoreCase) == 0)
                urlToDownload = smarlink;
            else
                urlToDownload = AppResources.AppResourceManager.Instance.ContentRootURL + smarlink;

            try
            {
                // Setup the filepath to store the image locally in the temp directory
                downloader.DownloadFileName = _iconsFolder + "\\" + urlToDownload.Split(new[] { "/" }, StringSplitOptions.None).Last();

                // Attempt to download the image
                if (Uri.IsWellFormedUriString(urlToDownload, UriKind.Absolute))
                {
                    var taks = downloader.DownloadFromURL(urlToDownload, null, CancellationToken.None);

                    await taks;
                    if (taks.Exception != null)
                    {
                        var msg = String.Format("Icons download error {0} \n {1}", _prodId, taks.Exception.ToString());
                        LoggerFactory.Logger.LogError(msg);
                    }
                }
            }
            catch (Exception e)
            {
                LoggerFactory.Logger.LogError(string.Format("Error downloading icon with url {0} -> :{1}", urlToDownload, e));
            }
        }


        /// <summary>
        /// Replaces existing (original) link indicator images from csv with new images referenced from json
        /// </summary>
        /// <returns></returns>
        private async Task<bool> CopyLinkImages()
        {
            return await WindowsStorageWrapperFactory.GetWrapper().CopyLinkImages(_prodId, _iconsFolder, _enhancedcontent);
        }


        /// <summary>
        /// Will remove the pkg file and the temp location if the install is successful
        /// </summary>
        /// <returns></returns>
        public async Task<bool> cleanupPackageLocation()
        {
            LoggerFactory.Logger.LogInfo("Cleaning up meta files for " + ToString());
            return await WindowsStorageWrapperFactory.GetWrapper().CleanupTicketPackage(_packageFileName, _packageLocation);
        }


        /// <summary>
        /// Check if the installation is complete
        /// </summary>
        /// <returns>true if complete, false if not</returns>
        public async Task<bool> isInstallCompleted()
        {
            // Completion requires the enhancedContent folder under the book folder and a file
            // check against "-enhancedcontent.json" inside it. A missing folder returns false
            // without checking for the file.
            var location = Path.Combine(_destinationLocation, _enhancedcontent);
            var folderExists = await WindowsStorageWrapperFactory.GetWrapper().DoesFolderExists(location);
            if (folderExists)
            {
                var fileExists = await WindowsStorageWrapperFactory.GetWrapper().DoesFileExists(location, "-enhancedcontent.json");
                var result = fileExists;
                return result;
            }
            return false;
        }


        /// <summary>
        /// Call the needed method to insert the glossary and smartlink entries
        /// </summary>
        /// <param name="smartLinkList"></param>
        /// <returns></returns>
        public bool addEnhancedContentToDb(List<Content> smartLinkList, string prodId)
        {
            // An empty list returns false without loading page labels or opening a transaction.
            if (smartLinkList.Count <= 0)
            {
                return false;
            }

            var currentMilisecondsTime = DeviceUtils.EpochTime;
            var productVersion = getProductVersion(smartLinkList);
            var areGlossariesInserted = true;
            int glossaryCount = 0;
            int smartlinkCount = 0;

            var store = BookReaderStore.Instance;
            var contentId = store.SelectContentIdByProductId(prodId);

            // The label map is rebuilt on every call, before the transaction opens. ToDictionary
            // throws if two pages share a label that differs only in letter case. That exception
            // leaves this method, and AddEnhancedContent logs it and skips the file.
            _contentPages = new List<ContentPageDAO>(CustomDataStore.Instance.GetContentPagesForBook(contentId))
                .ToDictionary(dao => dao.Page_label, dao => dao.Absolute_page_number, StringComparer.OrdinalIgnoreCase);

            // All inserts for one content file run inside one store transaction. The lambda's
            // boolean is the method's result.
            return store.GetDataStore().ExecuteStatementInTransaction(() =>
            {
                var areAllGlossariesInserted = false;

                foreach (Content smartLinkContent in smartLinkList)
                {
                    //Substitute the new page number with the old page numbers given the mapping calculated in the precomputing step
                    for (int i = 0; i < smartLinkContent.PageNo.Count; i++)
                    {
                        int pageNumber = smartLinkContent.PageNo[i];
                        // Page numbers are turned into invariant-culture strings and looked up
                        // case-insensitively among the book's page labels. A match is replaced by
                        // that page's absolute number, and a miss keeps the number as it is. For
                        // example, if label "12" has absolute page 15, then 12 becomes 15, while
                        // 400 with no such label stays 400.
                        var newPageNumber = _contentPages.ContainsKey(pageNumber.ToString(CultureInfo.InvariantCulture)) ? _contentPages[pageNumber.ToString(CultureInfo.InvariantCulture)] : pageNumber;
                        smartLinkContent.PageNo[i] = newPageNumber;
                    }


                    // An entry needs at least one page and a non-empty Uuid. Anything else is
                    // skipped after logging.
                    if (isValid(smartLinkContent))
                    {
                        if (smartLinkContent.SmartLinkType == SmartLinkType.Glossary)
                        {
                            if (insertGlossary(smartLinkContent, productVersion, currentMilisecondsTime))
                            {
                                areGlossariesInserted = true;
                                glossaryCount++;
                            }
                            else
                            {
                                LoggerFactory.Logger.LogError("insertGlossary was for " + smartLinkContent.Uuid + " not successful!");
                                areAllGlossariesInserted = true;
                            }
                        }
                        else
                        {
                            if (insertSmartlink(contentId, smartLinkContent, currentMilisecondsTime))
                            {
                                smartlinkCount++;
                            }
                            else
                            {
                                LoggerFactory.Logger.LogError(string.Format("insertSmartlink for {0} was not successful!", smartLinkContent.Uuid));
                                areAllGlossariesInserted = true;
                            }
                        }

                        //insert into flashcards only if they dont exist and glossaries inserted
                        if (areGlossariesInserted)
                        {
                            if (!insertFlashCards(this.ProdId, currentMilisecondsTime, productVersion))
                            {
                                LoggerFactory.Logger.LogError(string.Format("insert flashcards for {0} was not successfull", this.ProdId));
                            }
                        }
                    }


                }

                // The result is false if any valid entry failed its glossary or smartlink insert.
                // Entries rejected by isValid are only logged and do not change the result.
                if (areAllGlossariesInserted)
                    return false;

                return true;
            });
        }


        /// <summary>
        /// Gets the product version based on the product version of the first glossary found.
        /// If no glossary found the it returns 1
        /// </summary>
        /// <param name="smartLinksList"></param>
        /// <returns></returns>
        private int getProductVersion(List<Content> smartLinksList)
        {
            // The version comes from the first glossary entry with a version of 0 or more, and
            // later glossaries are ignored. Versions -1, 3 and 5 give 3. A list with no such
            // glossary gives 1.
            int result = 1;

            foreach (Content linkContent in smartLinksList)
            {
                if ((linkContent.ProductVersion >= 0) && (linkContent.SmartLinkType == SmartLinkType.Glossary))
                {
                    result = linkContent.ProductVersion;
                    break;
                }
            }

            return result;
        }


        /// <summary>
        /// Check whether the link content has the correct fields : uuid, link type and link
        /// </summary>
        /// <param name="linkContent"></param>
        /// <returns></returns>
        private bool isValid(Content linkContent)
        {
            bool result = true;
            if ((linkContent.PageNo == null) || (linkContent.PageNo.Count <= 0))
            {
                result = false;
                LoggerFactory.Logger.LogError(string.Format("Wrong link (missing pages or parsing failed): uuid:{0} linkType:{1} link:{2}", linkContent.Uuid, linkContent.LinkType, linkContent.Link));
            }
            if (string.IsNullOrEmpty(linkContent.Uuid))
            {
                result = false;
                LoggerFactory.Logger.LogError(String.Format("Wrong link (missing uuid): {0}", linkContent));
            }

            return result;
        }


        /// <summary>
        /// Insert glossary data into DB
        /// </summary>
        /// <param name="smartLinkContent"></param>
        /// <param name="currentDate"></param>
        /// <returns></returns>
        private bool insertGlossary(Content smartLinkContent, int productVersion, long currentDate)
        {
            // Both helpers return -1 on failure. Glossary page rows are written only after the
            // glossary row and its definition have both been created.
            long glossaryId = insertIntoGlossary(smartLinkContent, productVersion, currentDate);
            if (glossaryId == -1)
            {
                LoggerFactory.Logger.LogError("insert into glossary table failed! uuid=" + smartLinkContent.Uuid);
                return false;
            }
            if (insertIntoDefinition(glossaryId, smartLinkContent, currentDate) == -1)
            {
                LoggerFactory.Logger.LogError("insert into definition table failed! uuid=" + smartLinkContent.Uuid);
                return false;
            }

            insertIntoGlossaryPage(glossaryId, smartLinkContent.PageNo);
            return true;
        }


        /// <summary>
        /// insert into Glossary table
        /// </summary>
        /// <param name="smartLinkContent"></param>
        /// <param name="currentDate"></param>
        /// <returns></returns>
        private long insertIntoGlossary(Content smartLinkContent, int productVersion, long currentDate)
        {
            string glossaryTerm = smartLinkContent.Term;

            int userDefined = 0;
            if (!string.IsNullOrEmpty(smartLinkContent.UserDefined))
            {
                // Convert.ToInt32 throws on text that is not a whole number, for example a
                // multi-value DisplayLocation such as "1,2" on a glossary entry. The exception
                // leaves the transaction lambda, and the whole file is logged and skipped by
                // AddEnhancedContent.
                userDefined = Convert.ToInt32(smartLinkContent.UserDefined);
            }

            int displayLocation = 0;
            if (!string.IsNullOrEmpty(smartLinkContent.DisplayLocation))
            {
                displayLocation = Convert.ToInt32(smartLinkContent.DisplayLocation);
            }

            string pronunciation = string.Empty;
            if (!string.IsNullOrEmpty(smartLinkContent.Pronunciation))
            {
                pronunciation = smartLinkContent.Pronunciation;
            }

            var store = BookReaderStore.Instance;
            int glossaryId = store.CreateGlossaryDAO(glossaryTerm, currentDate, currentDate, _prodId, productVersion, displayLocation, userDefined, pronunciation);
            return (long)glossaryId;
        }


        /// <summary>
        /// insert into Definition table
        /// </summary>
        /// <param name="glossaryId"></param>
        /// <param name="smartLinkContent"></param>
        /// <param name="currentDate"></param>
        /// <returns></returns>
        private long insertIntoDefinition(long glossaryId, Content smartLinkContent, long currentDate)
        {
            var store = BookReaderStore.Instance;
            var definitionId = store.CreateDefinitionDAO((int)glossaryId, smartLinkContent.Definition, currentDate);
            return definitionId;
        }


        /// <summary>
        /// insert into glossary page table all the page numbers in the value parameter, for glossaryId
        /// </summary>
        /// <param name="glossaryId"></param>
        /// <param name="pageNoList"></param>
        private void insertIntoGlossaryPage(long glossaryId, List<int> pageNoList)
        {
            // isValid has already required at least one page for entries that reach here, so this
            // guard only matters for other callers.
            if (pageNoList.Count <= 0)
            {
                return;
            }

            var store = BookReaderStore.Instance;

            foreach (int page in pageNoList)
            {
                store.CreateGlossaryPageDAO((int)glossaryId, page);
            }
        }
        #endregion

        /// <summary>
        /// insert into smart_link table the following items
        /// </summary>
        /// <param name="contentId"></param>
        /// <param name="smartLinkContent"></param>
        /// <param name="creationDate"></param>
        /// <returns></returns>
        private bool insertSmartlink(int contentId, Content smartLinkContent, long creationDate)
        {
            int termType = 0;
            bool showInDrawer = false;
            if (!GetTermTypeFromLocation(smartLinkContent, out termType, out showInDrawer))
            {
                return false;
            }

            var anchorTermDAO = new AnchorTermDAO()
            {
                // Mandatory fields
                EntityGuid = String.Empty, // Since there's no assigned guiid all of these will have the same guid
                TermRegion = smartLinkContent.Coordinates == null ? String.Empty : smartLinkContent.Coordinates.AsString(),
                ProductVersion = smartLinkContent.ProductVersion == -1 ? 1 : smartLinkContent.ProductVersion,
                TermName = smartLinkContent.Term.ReplaceQuote(),
                CreatedTs = creationDate,
                ModifiedTs = creationDate,
                ProductId = ProdId,

                // DB specification fields
                PronunciationUrl = smartLinkContent.Pronunciation,
                SourceType = 4, // source type  SOURCE_TYPE_ITINERARY_DOWNLOAD = 2; SOURCE_TYPE_METAFILE = 4;
                SectionName = smartLinkContent.Section.ReplaceQuote(),
                TermType = termType, // TERM_TYPE_INLINE_TERM = 1; TERM_TYPE_BLOCK_TERM = 2;  TERM_TYPE_SIDEBAR_TERM = 3;
                PageLabelRange = smartLinkContent.PageNoUnparsed,
                Status = 1, // STAT_DIRTY_CAN_BE_DELETED = 0; STAT_CAN_BE_SHOWN = 1; STAT_CAN_BE_DELETED = 2;
                Version = 0, // Revision is increased only if the term is changed
                UserId = DeviceUtils.UserId
            };

            var mediaLinkDAO = new MediaLinkDAO()
            {
                AssetType = smartLinkContent.LinkType,
                Target = smartLinkContent.Link,
                CreatedTs = creationDate,
                ModifiedTs = creationDate,
                Title = smartLinkContent.Title.ReplaceQuote()
            };

            var properties = new List<MediaLinkPropertiesDAO>();

            // Add video durationm property
            if (!string.IsNullOrEmpty(smartLinkContent.Duration))
            {
                properties.Add(new MediaLinkPropertiesDAO()
                {
                    CreatedTs = creationDate,
                    ModifiedTs = creationDate,
                    Name = Enumerations.EnhancedFieldsDescription[EnhancedFields.Duration],
                    Value = smartLinkContent.Duration
                });
            }

            // Add showInDrawer property
            properties.Add(new MediaLinkPropertiesDAO()
            {
                CreatedTs = creationDate,
                ModifiedTs = creationDate,
                Name = "showInDrawer",
                Value = Convert.ToString(showInDrawer)
            });

            // Add Permission property
            properties.Add(new MediaLinkPropertiesDAO()
            {
                CreatedTs = creationDate,
                ModifiedTs = creationDate,
                Name = Enumerations.EnhancedFieldsDescription[EnhancedFields.Permission],
                Value = Convert.ToString(smartLinkContent.Permission)
            });


            // Add a Link to my unique id in the downloaded data since the database has no uuid.
            // This will help us map the ec downloaded data to the db media link, so we can 
            // update the DB media link data when existing
            properties.Add(new MediaLinkPropertiesDAO()
            {
                CreatedTs = creationDate,
                ModifiedTs = creationDate,
                Name = Enumerations.EnhancedFieldsDescription[EnhancedFields.MetafileUniqueId],
                Value = smartLinkContent.Uuid
            });

            // Add icon property
            if (!string.IsNullOrEmpty(smartLinkContent.AssetPath))
            {
                properties.Add(new MediaLinkPropertiesDAO()
                {
                    CreatedTs = creationDate,
                    ModifiedTs = creationDate,
                    Name = Enumerations.EnhancedFieldsDescription[EnhancedFields.AssetPath],
                    Value = smartLinkContent.AssetPath
                });
            }

            // Asset path to the replaceable image
            if (!string.IsNullOrEmpty(smartLinkContent.LinkIndicatorPath))
            {
                properties.Add(new MediaLinkPropertiesDAO()
                {
                    CreatedTs = creationDate,
                    ModifiedTs = creationDate,
                    Name = Enumerations.EnhancedFieldsDescription[EnhancedFields.IndicatorPath],
                    Value = smartLinkContent.LinkIndicatorPath
                });
            }

            if (smartLinkContent.Width.HasValue)
            {
                properties.Add(new MediaLinkPropertiesDAO()
                {
                    CreatedTs = creationDate,
                    ModifiedTs = creationDate,
                    Name = Enumerations.EnhancedFieldsDescription[EnhancedFields.IndicatorWidth],
                    Value = smartLinkContent.Width.Value.ToString(CultureInfo.InvariantCulture)
                });
            }

            if (smartLinkContent.Height.HasValue)
            {
                properties.Add(new MediaLinkPropertiesDAO()
                {
                    CreatedTs = creationDate,
                    ModifiedTs = creationDate,
                    Name = Enumerations.EnhancedFieldsDescription[EnhancedFields.IndicatorHeight],
                    Value = smartLinkContent.Height.Value.ToString(CultureInfo.InvariantCulture)
                });
            }

            // The anchor positions come from PageNo after the label-to-absolute mapping above.
            var anchorsPos = CustomDataStore.Instance.GetAnchorPosPageDAOsFromPageNumbers(smartLinkContent.PageNo, _prodId);
            return CustomDataStore.Instance.InsertAnchorTerm(anchorTermDAO, mediaLinkDAO, properties, anchorsPos);
        }


        /// <summary>
        /// 1. parse term type
        /// </summary>
        /// <param name="smartLinkContent"></param>
        /// <param name="termType"></param>
        /// <param name="showInDrawer"></param>
        /// <returns></returns>
        private static bool GetTermTypeFromLocation(Content smartLinkContent, out int termType, out bool showInDrawer)
        {
            // DisplayLocation is a comma-separated list. With one value, 2 means sidebar term (3)
            // shown in the drawer, and 3 means block term (2). Any other value is used directly as
            // the term type, so "1" gives an inline term. Convert.ToInt32 throws on a non-numeric
            // value.
            var displayLocation = smartLinkContent.DisplayLocation.Split(',');
            var displayLocationList = new List<string>(displayLocation);
            termType = 0;
            showInDrawer = false;

            if ((displayLocationList.Count == 0) || (displayLocationList.Count >= 3))
            {
                // Can't be zero or greater than 2
                return (false);
            }
            else if (displayLocationList.Count == 1)
            {
                int location = Convert.ToInt32(displayLocationList[0]);
                if (location == 2)
                {
                    showInDrawer = true;
                    termType = 3;
                }
                else if (location == 3)
                {
                    termType = 2;
                }
                else
                {
                    termType = location;
                }
            }
            else if (displayLocationList.Count == 2)
            {
                // A pair is accepted only if one entry is exactly "2", and the match is on the
                // string. "1,2" gives an inline term shown in the drawer. "2" with anything else
                // gives a block term shown in the drawer. A pair without "2", or with " 2"
                // carrying a space, is rejected.
                if (displayLocationList.Contains("2"))
                {
                    if (displayLocationList.Contains("1"))
                    {
                        termType = 1;
                    }
                    else
                    {
                        termType = 2;
                    }
                    showInDrawer = true;
                }
                else
                {
                    return false;
                }
            }

            // This catches single values such as 0, negatives or 4 and above that passed through
            // unchanged. For example, "5" is rejected here, and the smartlink is then not
            // inserted.
            if (termType <= 0 || termType > 3)
            {
                // Must have a termType between 1 and 3
                // (inline, block, sidebar)
                return false;
            }
            return true;
        }


        /// <summary>
        /// insert  when glossaryDictionary is not empty and Flashcards are not inserted yet
        /// </summary>
        /// <param name="productId"></param>
        /// <param name="timestamp"></param>
        /// <param name="productVersion"></param>
        /// <returns></returns>
        private bool insertFlashCards(String productId, long timestamp, int productVersion)
        {
            var result = false;

            // Success means the store returned a positive id. Zero or a negative value counts as
            // failure and is only logged by the caller.
            if (BookReaderStore.Instance.CreateFlashCardsDAO(productId, productVersion, 0, timestamp, timestamp) > 0)
            {
                result = true;
            }

            return result;
        }


        /// <summary>
        /// to be use for debug
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // This string is embedded in the info log lines. Null locations format as empty text.
            var result = String.Format("\nClassType:{3}\nProdId:{0}\nDestination:{1}\nPackage:{2}\n",
                ProdId,
                DestinationLocation,
                PackageLocation,
                this.GetType().ToString());
            return result;
        }
    }
}

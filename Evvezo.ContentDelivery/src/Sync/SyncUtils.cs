/*
 * Converts bookmarks, highlights, sticky notes and anchor terms between local data-access objects
 * and the JSON exchanged during sync, and checks HTTP responses from the sync service. Outbound,
 * GetJsonFromUgc and GetJsonFromAnchorTerm switch on the object's runtime type and serialize
 * anonymous objects, pulling extra rows from CustomDataStore and the device id from DeviceUtils.
 * Inbound, GetPayload turns a response body into a dynamic Json.NET tree, CreateUgcEntity
 * dispatches on the entity type to a per-type builder, and GetUgcContentMarkupFromJson or
 * UpdateUgcContentMarkupFromJson rebuild the shared content-markup record. The static dictionaries
 * map enum values to fixed strings, and GetUgcTypeEnum reverses the singular UGC one.
 */
using Misc;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace Evvezo.ContentDelivery.Sync
{
    /// <summary>
    /// Stateless helper class: every member is static, and its only state is the public lookup
    /// dictionaries, which are mutable fields any caller can change.
    /// </summary>
    public class SyncUtils
    {

        /// <summary>
        /// Singular lowercase name per annotation type; GetUgcTypeEnum searches these values, so an
        /// incoming type string must match one of them exactly to be recognised.
        /// </summary>
        public static Dictionary<Enumerations.UgcType, string> UgcTypeDescription = new Dictionary<Enumerations.UgcType, string>() {
            {Enumerations.UgcType.Bookmark, "bookmark" },
            {Enumerations.UgcType.Highlight, "highlight"},
            {Enumerations.UgcType.Sticky, "sticky"},
            {Enumerations.UgcType.Smartlink, "smartlink"},
            {Enumerations.UgcType.Undefined, "undefined" } };

        /// <summary>
        /// Plural form of the same names for each type, with Undefined left singular; kept as a
        /// separate table so neither spelling has to be derived from the other.
        /// </summary>
        public static Dictionary<Enumerations.UgcType, string> LinkUgcTypeDescription = new Dictionary<Enumerations.UgcType, string>() {
            {Enumerations.UgcType.Bookmark, "bookmarks" },
            {Enumerations.UgcType.Highlight, "highlights"},
            {Enumerations.UgcType.Sticky, "stickies"},
            {Enumerations.UgcType.Smartlink, "smartlinks"},
            {Enumerations.UgcType.Undefined, "undefined" } };


        /// <summary>
        ///  A dictionary of sync statuses, corrsponding to the Sync Entity Dto
        /// </summary>

        public static Dictionary<SyncStatus, string> SyncStatusDescription = new Dictionary<SyncStatus, string>() {

            {SyncStatus.Initiated, "Initiated"},
            {SyncStatus.Acknowledged, "Acknowledged"},
            {SyncStatus.Reacknowledged, "Reacknowledged"},
            {SyncStatus.Deferred, "Deferred"},
            {SyncStatus.Failed, "Failed"},
            {SyncStatus.Pending, "Pending"}
        };



        /// <summary>
        /// A dictionary of columns that are part of the sync process.
        /// </summary>
        public static Dictionary<SyncableColumns, string> SyncableColumnDescription = new Dictionary<SyncableColumns, string>() {

            {SyncableColumns.IdColumn, "id" },
            {SyncableColumns.EntityGuidColumn, "entity_guid" },
            {SyncableColumns.EntityColumn, "entity"},
            {SyncableColumns.EntityTypeColumn, "entity_type"},
            {SyncableColumns.ProductIdColumn, "product_id"},
            {SyncableColumns.SyncStatusColumn, "sync_status"}
        };



        /// <summary>
        /// Returns true only when the response is non-null, has a success status code and its body,
        /// read as a string, is non-empty; a 200 response with an empty body gives false.
        /// </summary>
        public async static Task<bool> IsResponseOk(HttpResponseMessage response)
        {

            var IsBodyEmpty = false;
            var body = String.Empty;

            // The body is read only after the status check passes, so failed or null responses are
            // never read.
            if (IsResultSuccessful(response))
            {

                body = await response.Content.ReadAsStringAsync();
                if (!String.IsNullOrEmpty(body))
                {
                    // Set when the body has content, so the returned true means success plus a
                    // non-empty body.
                    IsBodyEmpty = true;
                }
            }

            return IsBodyEmpty;
        }



        /// <summary>
        /// Null-tolerant success check: a null response counts as unsuccessful instead of throwing;
        /// otherwise the result is HttpResponseMessage.IsSuccessStatusCode, which is true for 2xx
        /// codes.
        /// </summary>
        public static bool IsResultSuccessful(HttpResponseMessage response)
        {
            var result = false;
            if (response != null)
            {
                if (response.IsSuccessStatusCode)
                {
                    result = true;

                }
            }
            return result;
        }
        /// <summary>
        /// Parses a JSON string with Json.NET into its untyped token tree (JObject, JArray or
        /// JValue), returned as dynamic so callers can read members such as payload.productId
        /// without declaring classes. A null content throws from the StringReader constructor.
        /// </summary>
        public static dynamic GetPayload(string content)
        {
            JsonSerializer serializer = new JsonSerializer();
            dynamic ser = serializer.Deserialize(new JsonTextReader(new StringReader(content)));
            return ser;

        }

        /// <summary>
        /// Chooses the serializer by the DAO's runtime type: bookmark, highlight or enhanced sticky
        /// note. Any other object, including null, yields an empty string, so callers must treat
        /// empty as nothing to send. The contentMarkup row supplies the shared UgcContentMarkup
        /// block in all three cases.
        /// </summary>
        public static string GetJsonFromUgc(object dao, Evvezo.DataAccess.BookReader.ContentMarkupDAO contentMarkup)
        {

            string json = String.Empty;

            if (dao is Evvezo.DataAccess.BookReader.BookmarkDAO )
            {
                json = CreateBookmarkJson(dao, contentMarkup);
            }
            else if (dao is Evvezo.DataAccess.BookReader.HighlightDAO)
            {
                json = CreateHighlightJson(dao, contentMarkup);
            }

            else if (dao is Evvezo.DataAccess.BookReader.EnhancedStickyNoteDAO)
            {
                json = CreateStickyNoteJson(dao, contentMarkup);
            }

            return json;
        }

        /// <summary>
        /// Builds the sticky-note JSON. When the note is attached to a highlight (Highlight_id
        /// above 0), the highlight's entity guid is looked up and the note's numeric highlight type
        /// is converted to a color name; otherwise both stay empty strings.
        /// </summary>
        private static string CreateStickyNoteJson(object dao, Evvezo.DataAccess.BookReader.ContentMarkupDAO contentMarkup)
        {
            string json;
            var stickyNoteDao = dao as Evvezo.DataAccess.BookReader.EnhancedStickyNoteDAO;
            string highlightGuid = string.Empty;
            string highlightType = string.Empty;
            if(stickyNoteDao.Highlight_id >0)
            {
                // A missing guid is only logged; the note is still serialized, just without the
                // highlightGuid property.
                highlightGuid = Evvezo.DataAccess.CustomDataStore.Instance.GetContentMarkupGuidByHighlightId(stickyNoteDao.Highlight_id);
                if (String.IsNullOrEmpty(highlightGuid))
                    Misc.LoggerFactory.Logger.LogError("No entity_guid found for the highlight with ID =" + stickyNoteDao.Highlight_id);

                // The color name comes from the note's own HighlightType field, so it is filled
                // even when the guid lookup fails.
                highlightType = DataViewModel.HighlightColorModel.GetColorNameForType((DataViewModel.HighlightType)stickyNoteDao.HighlightType);
            }

            // The two anonymous objects differ only in highlightGuid, so the property is left out
            // of the JSON entirely instead of being sent empty; for example Highlight_id 0 gives
            // highlightId 0, highlightType "" and no highlightGuid key.
            if (string.IsNullOrEmpty(highlightGuid))
            {
                var stickyNoteObj = new
                                      {
                                          UgcContentMarkup = new
                                          {
                                              absolutePageNumber = contentMarkup.Absolute_page_number,
                                              contentMarkupTypeId = contentMarkup.Content_markup_type_id,
                                              deviceId = DeviceUtils.DeviceId,
                                              entityGuid = contentMarkup.Entity_guid,
                                              productId = contentMarkup.Product_id,
                                              productVersion = contentMarkup.Product_version,
                                              status = contentMarkup.Status,
                                              version = contentMarkup.Version,
                                              userId = contentMarkup.UserId

                                          },

                                          highlightType = highlightType,
                                          highlightId = stickyNoteDao.Highlight_id,
                                          leftPos = Convert.ToInt32(stickyNoteDao.Left_position),


                                          text = stickyNoteDao.TextBoxText,
                                          topPos = Convert.ToInt32(stickyNoteDao.Top_position)
                                      };
                json = JsonConvert.SerializeObject(stickyNoteObj);
            }
            else
            { 
                var stickyNoteObj = new
                                       {
                                           UgcContentMarkup = new
                                           {
                                               absolutePageNumber = contentMarkup.Absolute_page_number,
                                               contentMarkupTypeId = contentMarkup.Content_markup_type_id,
                                               deviceId = DeviceUtils.DeviceId,
                                               entityGuid = contentMarkup.Entity_guid,
                                               productId = contentMarkup.Product_id,
                                               productVersion = contentMarkup.Product_version,
                                               status = contentMarkup.Status,
                                               version = contentMarkup.Version,
                                               userId = contentMarkup.UserId

                                           },

                                           highlightGuid = highlightGuid,
                                           highlightType = highlightType,
                                           highlightId = stickyNoteDao.Highlight_id,
                                           leftPos = Convert.ToInt32(stickyNoteDao.Left_position),


                                           text = stickyNoteDao.TextBoxText,
                                           topPos = Convert.ToInt32(stickyNoteDao.Top_position)
                                       };
                json = JsonConvert.SerializeObject(stickyNoteObj);
            }
            return json;
        }

        /// <summary>
        /// Builds a StickyUgcEntity from an incoming payload: text, leftPos, topPos and
        /// highlightGuid are read from the dynamic DTO as strings, and the contentMarkup sub-object
        /// becomes a ContentMarkupDAO, which also resolves the local content id.
        /// </summary>
        private static Evvezo.ContentDelivery.Sync.Dto.IUgcEntity CreateStickyEntity(Dto.SyncEntityDtoMetadata entityMetadata)
        {
           
                string text = entityMetadata.SyncEntityDto.text;
                string leftPos = entityMetadata.SyncEntityDto.leftPos;
                string topPos = entityMetadata.SyncEntityDto.topPos;
                string highlightGuid = entityMetadata.SyncEntityDto.highlightGuid;
                var uGcContentMarkup = SyncUtils.GetUgcContentMarkupFromJson(entityMetadata.SyncEntityDto.contentMarkup);


                Evvezo.ContentDelivery.Sync.Dto.StickyUgcEntity stickyUgcEntity = new Dto.StickyUgcEntity(
                                                                        text,
                                                                        leftPos,
                                                                        topPos,
                                                                        highlightGuid)
                {
                    ContentMarkup = uGcContentMarkup
                };
                return stickyUgcEntity;
           
        }

        /// <summary>
        /// Serializes a highlight, turning its stored start and end position strings into objects
        /// with integer textTokenIndex and textSpanIndex. Any exception while parsing or
        /// serializing is logged and an empty string is returned, which GetJsonFromUgc passes on
        /// unchanged.
        /// </summary>
        private static string CreateHighlightJson(object dao, Evvezo.DataAccess.BookReader.ContentMarkupDAO contentMarkup)
        {
            string json = string.Empty;
            var highlightDao = dao as Evvezo.DataAccess.BookReader.HighlightDAO;

            try
            {
                // The position string is parsed by hand: braces and double quotes are stripped,
                // the rest is split on commas, and the text after the colon in the first and
                // second pieces becomes the token and span index. For example {"a":12,"b":3}
                // becomes a:12,b:3, giving 12 and 3; the key names are ignored and only their
                // order counts.
                StringBuilder sb_start = new StringBuilder(highlightDao.Start_position);
                sb_start.Replace("{", "");
                sb_start.Replace("}", "");
                sb_start.Replace("\"", "");
                // Fewer than two comma-separated pieces, or a piece without a colon, makes
                // ElementAt throw; a non-numeric value makes Convert.ToInt32 throw further down.
                // Both land in the catch below.
                String left = sb_start.ToString().Split(',').ElementAt(0);
                String left_start = left.Split(':').ElementAt(1);

                string right = sb_start.ToString().Split(',').ElementAt(1);
                string right_end = right.Split(':').ElementAt(1);

                // The end position goes through the same steps, so both strings must share the
                // key:value,key:value layout.
                StringBuilder sb_end = new StringBuilder(highlightDao.End_position);
                sb_end.Replace("{", "");
                sb_end.Replace("}", "");
                sb_end.Replace("\"", "");
                String left_end = sb_end.ToString().Split(',').ElementAt(0);
                String left_end_end = left_end.Split(':').ElementAt(1);

                String right_end_end = sb_end.ToString().Split(',').ElementAt(1);
                String right_end_end_end = right_end_end.Split(':').ElementAt(1);


                var highlightObj = new
                                            {
                                                UgcContentMarkup = new
                                                {
                                                    absolutePageNumber = contentMarkup.Absolute_page_number,
                                                    contentMarkupTypeId = contentMarkup.Content_markup_type_id,
                                                    deviceId = DeviceUtils.DeviceId,
                                                    entityGuid = contentMarkup.Entity_guid,
                                                    productId = contentMarkup.Product_id,
                                                    productVersion = contentMarkup.Product_version,
                                                    status = contentMarkup.Status,
                                                    version = contentMarkup.Version,
                                                    userId = contentMarkup.UserId
                                                },

                                                highlightType = DataViewModel.HighlightColorModel.GetColorNameForType((DataViewModel.HighlightType)highlightDao.Type),
                                                
                                                text = highlightDao.Text,
                                                startPosition = new
                                                {
                                                    textTokenIndex = Convert.ToInt32(left_start),
                                                     textSpanIndex = Convert.ToInt32(right_end)
                                                },

                                                endPosition = new
                                                {
                                                    textTokenIndex = Convert.ToInt32(left_end_end),
                                                    textSpanIndex = Convert.ToInt32(right_end_end_end)
                                                }
                                            };

                json = JsonConvert.SerializeObject(highlightObj);
            }
            catch(Exception ex)
            {
                // The error is logged without rethrowing, so callers only see the empty json.
                LoggerFactory.Logger.LogError(ex);
            }
            return json;
        }
        /// <summary>
        /// Builds a HighlightUgcEntity from an incoming payload. The start and end positions are
        /// re-serialized to JSON strings through GetStartAndEndPosition, and the color name in
        /// highlightType is mapped back to a color value with HighlightColorModel.GetColorForType.
        /// </summary>
        private static Evvezo.ContentDelivery.Sync.Dto.IUgcEntity CreateHighlightEntity(Dto.SyncEntityDtoMetadata entityMetadata)
        {
            
                var uGcContentMarkup = GetUgcContentMarkupFromJson(entityMetadata.SyncEntityDto.contentMarkup);
                string text = entityMetadata.SyncEntityDto.text;
                string startPosition = GetStartAndEndPosition(entityMetadata.SyncEntityDto.startPosition);
                string endPosition = GetStartAndEndPosition(entityMetadata.SyncEntityDto.endPosition);
                string highlightTypeString = entityMetadata.SyncEntityDto.highlightType;
                var highlightType = DataViewModel.HighlightColorModel.GetColorForType(highlightTypeString);

                Evvezo.ContentDelivery.Sync.Dto.HighlightUgcEntity hgUgcEntity = new Dto.HighlightUgcEntity(text,
                                                                            startPosition, endPosition, highlightType)
                {
                    ContentMarkup = uGcContentMarkup
                };
                return hgUgcEntity;
            
        }

        /// <summary>
        /// Normalizes a dynamic position object to a JSON string with integer fields, reading each
        /// index as a string first. A null or empty index becomes 0, so an empty token index with
        /// span "4" serializes as {"textTokenIndex":0,"textSpanIndex":4}. A non-numeric string
        /// makes Convert.ToInt32 throw.
        /// </summary>
        private static string GetStartAndEndPosition(dynamic startPosition)
        {
            string left_start = startPosition.textTokenIndex;
            string right_start = startPosition.textSpanIndex;
            var highlightPosition = new
            {
                textTokenIndex = string.IsNullOrEmpty(left_start) ? 0 : Convert.ToInt32(left_start),

                textSpanIndex = string.IsNullOrEmpty(right_start) ? 0 : Convert.ToInt32(right_start),
            };
            var json = JsonConvert.SerializeObject(highlightPosition);
            return json;
        }

        /// <summary>
        /// Serializes a bookmark as the shared UgcContentMarkup block plus bookmarkName. Unlike the
        /// highlight path there is no try/catch, so a null contentMarkup throws to the caller.
        /// </summary>
        private static string CreateBookmarkJson(object dao, Evvezo.DataAccess.BookReader.ContentMarkupDAO contentMarkup)
        {
            string json;
            var bookMarkDao = dao as Evvezo.DataAccess.BookReader.BookmarkDAO;
                var bookmark = new
                {
                    UgcContentMarkup = new
                    {
                        absolutePageNumber = contentMarkup.Absolute_page_number,
                        contentMarkupTypeId = contentMarkup.Content_markup_type_id,
                        deviceId = DeviceUtils.DeviceId,
                        entityGuid = contentMarkup.Entity_guid,
                        productId = contentMarkup.Product_id,
                        productVersion = contentMarkup.Product_version,
                        status = contentMarkup.Status,
                        version = contentMarkup.Version,
                        userId = contentMarkup.UserId
                    },

                    bookmarkName = bookMarkDao.Name
                };
                json = JsonConvert.SerializeObject(bookmark);
            
            
            return json;
        }
        /// <summary>
        /// Builds a BookmarkUgcEntity from the payload's bookmarkName and its contentMarkup object,
        /// converted through GetUgcContentMarkupFromJson.
        /// </summary>
        private static Evvezo.ContentDelivery.Sync.Dto.IUgcEntity CreateBookmarEntity(Dto.SyncEntityDtoMetadata entityMetadata)
        {
            
                var bookmarkName = entityMetadata.SyncEntityDto.bookmarkName;
                var uGcContentMarkup = GetUgcContentMarkupFromJson(entityMetadata.SyncEntityDto.contentMarkup);
                Evvezo.ContentDelivery.Sync.Dto.BookmarkUgcEntity bookmarkUgcEntity = new Dto.BookmarkUgcEntity()
                {
                    ContentMarkup = uGcContentMarkup,
                    BookmarkName = bookmarkName
                };
                return bookmarkUgcEntity;
           
        }
        /// <summary>
        /// Converts a payload's contentMarkup object into a new ContentMarkupDAO. The productId is
        /// used to look up the local content id in BookReaderStore, so the product must already be
        /// known locally for Content_id to be meaningful. A null markup skips both the lookup and
        /// the copy, giving a DAO with only Product_version set explicitly.
        /// </summary>
        public static Evvezo.DataAccess.BookReader.ContentMarkupDAO GetUgcContentMarkupFromJson(dynamic syncEntityDtoMarkup)
        {
            var bookReaderStore = Evvezo.DataAccess.BookReaderStore.Instance;
            int contentId = syncEntityDtoMarkup != null ? bookReaderStore.SelectContentIdByProductId((string)syncEntityDtoMarkup.productId) : 0;
            

            Evvezo.DataAccess.BookReader.ContentMarkupDAO contentMarkup = new DataAccess.BookReader.ContentMarkupDAO();
            if (syncEntityDtoMarkup != null)
            {
                contentMarkup.Absolute_page_number = syncEntityDtoMarkup.absolutePageNumber;
                contentMarkup.Content_markup_type_id = syncEntityDtoMarkup.contentMarkupTypeId;
                contentMarkup.Content_id = contentId;
                contentMarkup.Product_id = syncEntityDtoMarkup.productId;
                contentMarkup.Entity_guid = syncEntityDtoMarkup.entityGuid;
                contentMarkup.Version = syncEntityDtoMarkup.version;
                contentMarkup.Status = syncEntityDtoMarkup.status;
                contentMarkup.Device_id = syncEntityDtoMarkup.deviceId;
                contentMarkup.UserId = syncEntityDtoMarkup.userId;
            }
            // Product_version is always 1, whatever the payload sent.
            contentMarkup.Product_version = 1;
            return contentMarkup;
        }
        /// <summary>
        /// Builds the updated record for an existing markup row. Page number, version, status,
        /// device and user come from the payload, while Id, type, product, entity guid, content id
        /// and creation time are copied from originalContentMarkup, so an incoming change cannot
        /// move the annotation to another product or identity. originalContentMarkup must be
        /// non-null; a null payload keeps the original's identity fields and leaves the payload
        /// fields at their defaults.
        /// </summary>
        public static Evvezo.DataAccess.BookReader.ContentMarkupDAO UpdateUgcContentMarkupFromJson(dynamic syncEntityDtoMarkup,
            Evvezo.DataAccess.BookReader.ContentMarkupDAO originalContentMarkup)
        {

            Evvezo.DataAccess.BookReader.ContentMarkupDAO contentMarkup = new DataAccess.BookReader.ContentMarkupDAO();
            if (syncEntityDtoMarkup != null)
            {
                contentMarkup.Absolute_page_number = syncEntityDtoMarkup.absolutePageNumber;
                contentMarkup.Version = syncEntityDtoMarkup.version;
                contentMarkup.Status = syncEntityDtoMarkup.status;
                contentMarkup.Device_id = syncEntityDtoMarkup.deviceId;
                contentMarkup.UserId = syncEntityDtoMarkup.userId;

            }
            contentMarkup.Id = originalContentMarkup.Id;
            contentMarkup.Content_markup_type_id = originalContentMarkup.Content_markup_type_id;
            contentMarkup.Product_id = originalContentMarkup.Product_id;
            contentMarkup.Entity_guid = originalContentMarkup.Entity_guid;
            contentMarkup.Content_id = originalContentMarkup.Content_id;
            // As in GetUgcContentMarkupFromJson, Product_version is fixed at 1.
            contentMarkup.Product_version = 1;
            contentMarkup.Created_ts = originalContentMarkup.Created_ts;
            return contentMarkup;
        }

        /// <summary>
        /// Anchor-term counterpart of GetJsonFromUgc: only AnchorTermDAO instances are serialized,
        /// and anything else, including null, yields an empty string.
        /// </summary>
        public static string GetJsonFromAnchorTerm(object dao, int pageNr)
        {

            if (dao is Evvezo.DataAccess.BookReader.AnchorTermDAO)
            {
                var json = CreateAnchorTermJson(dao, pageNr);
                return json;
            }

            return string.Empty;

        }

        /// <summary>
        /// Gathers the term's page numbers, its media links and each link's name/value properties
        /// from CustomDataStore, then serializes them together with the term's own fields. Empty
        /// strings, a zero user id and an empty page list are written as JSON null rather than "",
        /// 0 or [], and definition is always null.
        /// </summary>
        private static string CreateAnchorTermJson(object dao, int pageNr)
        {

            if (!(dao is Evvezo.DataAccess.BookReader.AnchorTermDAO))
                return string.Empty;

            var anchorTermDao = dao as Evvezo.DataAccess.BookReader.AnchorTermDAO;


            // Page numbers are copied in the order the store returns them, and duplicates are
            // kept.
            var anchorPostions = Evvezo.DataAccess.CustomDataStore.Instance.GetAnchorPosPageDAOsForTermId(anchorTermDao.Id);
            var pageNumbers = new List<int>();
            foreach(Evvezo.DataAccess.BookReader.AnchorPosPageDAO anchorPos in anchorPostions)
            {
                pageNumbers.Add(anchorPos.PageNumber);
            }

            var mediaLinks = Evvezo.DataAccess.CustomDataStore.Instance.GetMediaLinksForTermId(anchorTermDao.Id);
            // Properties are fetched once per media link and stored keyed by link id, only when
            // the query returns non-null, so the projection below can look them up by link.
            var mediaLinkPropertyDict = new Dictionary<int, List<Evvezo.DataAccess.BookReader.MediaLinkPropertiesDAO>>();
            foreach(Evvezo.DataAccess.BookReader.MediaLinkDAO mLink in mediaLinks)
            {
                var mediaLinkProperties = Evvezo.DataAccess.CustomDataStore.Instance.GetMediaLinkPropertiesForMediaLinkId(mLink.Id);
                if (mediaLinkProperties != null)
                {
                    mediaLinkPropertyDict.Add(mLink.Id, mediaLinkProperties.ToList());
                }
            }

            var anchorTerm = new
            {
                pronounciationUrl = string.IsNullOrEmpty(anchorTermDao.PronunciationUrl) ? null : anchorTermDao.PronunciationUrl,
                pages = pageNumbers.Count > 0 ? pageNumbers : null,
                termType = Enumerations.TermTypeDescription[(TermType)anchorTermDao.TermType],
                productVersion = anchorTermDao.ProductVersion,
                entityGuid = string.IsNullOrEmpty(anchorTermDao.EntityGuid) ? null : anchorTermDao.EntityGuid,
                deviceId = DeviceUtils.DeviceId,
                version = anchorTermDao.Version,
                sectionName = string.IsNullOrEmpty(anchorTermDao.SectionName) ? null : anchorTermDao.SectionName,
                sourceType = anchorTermDao.SourceType,
                termName = string.IsNullOrEmpty(anchorTermDao.TermName) ? null : anchorTermDao.TermName,
                productId = anchorTermDao.ProductId,
                status = anchorTermDao.Status,
                userId = anchorTermDao.UserId == 0 ? null : (object)anchorTermDao.UserId,
                attributes = (from mediaLink in mediaLinks
                              let props = mediaLinkPropertyDict[mediaLink.Id]
                              select props != null
                                  ? (object)new
                                  {
                                      // In this branch properties is flattened into a
                                      // Name-to-Value dictionary, so a property list holding Name
                                      // "w" and Value "640" becomes "properties":{"w":"640"}. The
                                      // branch below writes the same link fields with properties
                                      // as null.
                                      title = string.IsNullOrEmpty(mediaLink.Title) ? null : mediaLink.Title,
                                      target = string.IsNullOrEmpty(mediaLink.Target) ? null : mediaLink.Target,
                                      assetType = string.IsNullOrEmpty(mediaLink.AssetType) ? null : mediaLink.AssetType,
                                      properties = props.ToDictionary(
                                                                            x => x.Name,
                                                                            y => y.Value)
                                  }
                                  : new
                                  {
                                      title = string.IsNullOrEmpty(mediaLink.Title) ? null : mediaLink.Title,
                                      target = string.IsNullOrEmpty(mediaLink.Target) ? null : mediaLink.Target,
                                      assetType = string.IsNullOrEmpty(mediaLink.AssetType) ? null : mediaLink.AssetType,
                                      properties = (object)null
                                  }).ToList(),
                definition = (object)null
            };

            var json = Newtonsoft.Json.JsonConvert.SerializeObject(anchorTerm);
            return json;
        }

        /// <summary>
        /// Builds a SmartlinkUgcEntity from the payload's flat fields. Nullable text fields go
        /// through .Value ?? String.Empty, so a JSON null becomes "", while numeric fields are
        /// converted directly. Any exception during extraction or construction is logged and null
        /// is returned, so callers get null both for an unknown type and for a smartlink that fails
        /// to build.
        /// </summary>
        private static Evvezo.ContentDelivery.Sync.Dto.IUgcEntity CreateSmartlinkEntity(Dto.SyncEntityDtoMetadata entityMetadata)
        {
            Evvezo.ContentDelivery.Sync.Dto.SmartlinkUgcEntity smartlinkUgcEntity = null;
            try
            {
                var syncEntityDtoSmartlink = entityMetadata.SyncEntityDto;
                string name = syncEntityDtoSmartlink.name.Value ?? String.Empty;
                int version = syncEntityDtoSmartlink.version;
                int status = syncEntityDtoSmartlink.status;
                int deviceId = syncEntityDtoSmartlink.deviceId;
                string productId = syncEntityDtoSmartlink.productId;
                string smartTermRating = syncEntityDtoSmartlink.smartTermRating;
                int productVersion = syncEntityDtoSmartlink.productVersion;
                string entityGuid = syncEntityDtoSmartlink.entityGuid.Value ?? String.Empty;
                string definition = syncEntityDtoSmartlink.definition.Value ?? String.Empty;
                // Pages are collected through a HashSet, so repeats collapse: [12, 12, 15] yields
                // two pages.
                var pages = new HashSet<int>();
                foreach (var page in syncEntityDtoSmartlink.pages)
                {
                    int p = page;
                    pages.Add(p);
                }
                string section = syncEntityDtoSmartlink.section.Value ?? String.Empty;
                string region = syncEntityDtoSmartlink.region.Value ?? String.Empty;
                string pronounciationUrl = syncEntityDtoSmartlink.pronounciationUrl.Value ?? String.Empty;
                int sourceType = syncEntityDtoSmartlink.sourceType;
                string termType = syncEntityDtoSmartlink.termType.Value ?? String.Empty;
                string pageLabelRange = syncEntityDtoSmartlink.pageLabelRange.Value ?? String.Empty;
                string comments = syncEntityDtoSmartlink.comments.Value ?? String.Empty;
                // Media links are converted by CreateMediaLinkEntity; an exception thrown there is
                // caught by this method's handler.
                List<Evvezo.ContentDelivery.Sync.Dto.MediaLinkUgcEntity> mediaLinks =
                    CreateMediaLinkEntity(syncEntityDtoSmartlink.mediaLinkList);

                // UserId is taken from entityMetadata rather than from the payload and cast to
                // int.
                smartlinkUgcEntity = new Evvezo.ContentDelivery.Sync.Dto.SmartlinkUgcEntity
                {
                    Name = name,
                    Version = version,
                    DeviceId = deviceId,
                    ProductId = productId,
                    SmartTermRating = smartTermRating,
                    ProductVersion = productVersion,
                    EntityGuid = entityGuid,
                    Definition = definition,
                    Pages = pages.ToList(),
                    Section = section,
                    Region = region,
                    PronunciationUrl = pronounciationUrl,
                    SourceType = sourceType,
                    TermType = termType,
                    PageLabelRange = pageLabelRange,
                    Comments = comments,
                    MediaLinks = mediaLinks,
                    Status = status,
                    UserId = (int)entityMetadata.UserId
                };


            }
            catch(Exception ex)
            {
                LoggerFactory.Logger.LogError("SYNC: Erroe while tryong to construct smartlink ugc: " + ex);
            }
            return smartlinkUgcEntity;
        }

        /// <summary>
        /// Converts each element of the payload's mediaLinkList into a MediaLinkUgcEntity, keeping
        /// properties as a raw string and mapping JSON nulls in the text fields to empty strings.
        /// An empty list gives an empty result.
        /// </summary>
        private static List<Evvezo.ContentDelivery.Sync.Dto.MediaLinkUgcEntity> CreateMediaLinkEntity(dynamic mediaLinkList)
        {
            var list = new List<Evvezo.ContentDelivery.Sync.Dto.MediaLinkUgcEntity>();

            foreach (var ml in mediaLinkList)
            {
                string properties = ml.properties.Value ?? string.Empty;
                string target = ml.target.Value ?? string.Empty;
                int termId = ml.termId;
                string assetType = ml.assetType.Value ?? string.Empty;
                string title = ml.title.Value ?? string.Empty;
                int id = ml.id;
                list.Add(new Evvezo.ContentDelivery.Sync.Dto.MediaLinkUgcEntity
                {
                    Properties = properties,
                    Target = target,
                    TermId = termId,
                    AssetType = assetType,
                    Title = title,
                    Id = id
                });
            }
            return list;
        }

        /// <summary>
        /// Entry point for incoming entities: dispatches on EntityType to the matching builder.
        /// Undefined or any other value returns null, and CreateSmartlinkEntity can also return
        /// null, so callers must handle a null result.
        /// </summary>
        public static Evvezo.ContentDelivery.Sync.Dto.IUgcEntity CreateUgcEntity(Dto.SyncEntityDtoMetadata entityMetadata)
        {
            switch (entityMetadata.EntityType)
            {
                case Enumerations.UgcType.Bookmark:
                    return CreateBookmarEntity(entityMetadata);

                case Enumerations.UgcType.Sticky:
                    return CreateStickyEntity(entityMetadata);

                case Enumerations.UgcType.Highlight:
                    return CreateHighlightEntity(entityMetadata);

                case Enumerations.UgcType.Smartlink:
                    return CreateSmartlinkEntity(entityMetadata);
            }
            return null;
        }

        /// <summary>
        /// Reverse lookup in UgcTypeDescription using an exact, case-sensitive comparison:
        /// "highlight" gives Highlight, while "Highlight", "bookmarks" or null give Undefined. The
        /// ContainsValue check keeps FirstOrDefault from handing back the default key for an
        /// unmatched string.
        /// </summary>
        public static Enumerations.UgcType GetUgcTypeEnum(string s)
        {
            if (UgcTypeDescription.ContainsValue(s))
                return UgcTypeDescription.FirstOrDefault(k => k.Value.Equals(s)).Key;
            else
                return Enumerations.UgcType.Undefined;
        }
    }
}

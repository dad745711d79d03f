/*
 * Stores pulled smartlink entities as one anchor term together with its media links, their
 * properties and the pages the term appears on. Insert first runs the cleanup for the entity's
 * GUID, then builds the anchor term. For each media link it builds a tuple of the link, its parsed
 * properties and the page list, and saves every tuple against the same term.
 */
using System;
using System.Collections.Generic;
using Evvezo.ContentDelivery.Sync.Dto;
using Evvezo.DataAccess;
using Evvezo.DataAccess.BookReader;
using Misc;

namespace Evvezo.ContentDelivery.Sync.Pull.Handlers
{
    class SmartLinksSyncPullHandler : AbstractSyncPullHandler
    {
        protected override bool Insert(SyncEntityDtoMetadata syncEntityDtoMetadata)
        {
            SmartlinkUgcEntity smartlink = (SmartlinkUgcEntity) SyncUtils.CreateUgcEntity(syncEntityDtoMetadata);
            // If the entity could not be created from the metadata, nothing is written and false
            // is returned.
            if (smartlink == null)
            {
                LoggerFactory.Logger.LogError("SYNC: Error while parsing json for smartlinks");
                return false;
            }

            // Runs before any row is built, so the cleanup for this GUID happens even if the later
            // inserts fail.
            CustomDataStore.Instance.CleanAnchorTermByGuid(smartlink.EntityGuid);
            // One timestamp fills every created and modified field written by this call, so all
            // the rows share it.
            long now = DeviceUtils.EpochTime;
            AnchorTermDAO anchorTerm = new AnchorTermDAO();
            anchorTerm.TermName = smartlink.Name;
            anchorTerm.EntityGuid = smartlink.EntityGuid;
            anchorTerm.CreatedTs = anchorTerm.ModifiedTs = now;
            anchorTerm.PageLabelRange = smartlink.PageLabelRange;
            anchorTerm.ProductId = smartlink.ProductId;
            anchorTerm.ProductVersion = smartlink.ProductVersion;
            // Free-text fields go through ReplaceQuote before storage, while the term name is
            // stored as it arrives.
            anchorTerm.PronunciationUrl = smartlink.PronunciationUrl.ReplaceQuote();
            anchorTerm.SectionName = smartlink.Section.ReplaceQuote();
            anchorTerm.SourceType = smartlink.SourceType;
            anchorTerm.Status = smartlink.Status;
            anchorTerm.TermRegion = smartlink.Region.ReplaceQuote();
            // The term type arrives as text, is mapped to its enumeration and is stored as an int.
            anchorTerm.TermType = (int) Misc.Enumerations.GetTermTypeEnumByForText(smartlink.TermType);
            anchorTerm.UserId = smartlink.UserId;
            
            // Starts true, so an empty media link list returns success with no smartlink rows
            // inserted.
            bool result = true;
            List<Tuple<MediaLinkDAO, List<MediaLinkPropertiesDAO>, List<AnchorPosPageDAO>>> anchorItems = new List<Tuple<MediaLinkDAO, List<MediaLinkPropertiesDAO>, List<AnchorPosPageDAO>>>();

            foreach (MediaLinkUgcEntity entity in smartlink.MediaLinks)
            {
                MediaLinkDAO mediaLink = new MediaLinkDAO
                {
                    AssetType = entity.AssetType,
                    CreatedTs = now,
                    ModifiedTs = now,
                    Target = entity.Target.ReplaceQuote(),
                    Title = entity.Title.ReplaceQuote()
                };
                List<MediaLinkPropertiesDAO> properties = new List<MediaLinkPropertiesDAO>();
                // Properties arrive as a JSON object of name and value pairs.
                if (!string.IsNullOrEmpty(entity.Properties))
                {
                    // Each value is converted to a string. For example, the pair width: 300
                    // becomes a property with Name "width" and Value "300".
                    foreach (KeyValuePair<string, object> property in JsonUtils.deserializeToDictionary(entity.Properties))
                    {
                        properties.Add(new MediaLinkPropertiesDAO
                        {
                            Name = property.Key,
                            Value = Convert.ToString(property.Value),
                            CreatedTs = now,
                            ModifiedTs = now
                        });
                    }
                }
                
                List<AnchorPosPageDAO> pages = new List<AnchorPosPageDAO>();
                // The smartlink's page list is copied for each media link, so every tuple carries
                // its own list holding the same page numbers.
                foreach (int pageNumber in smartlink.Pages)
                {
                    pages.Add(new AnchorPosPageDAO
                    {
                        PageNumber = pageNumber
                    });
                }

                anchorItems.Add(new Tuple<MediaLinkDAO, List<MediaLinkPropertiesDAO>, List<AnchorPosPageDAO>>(mediaLink, properties, pages));
            }


            foreach (var anchorItem in anchorItems)
                result = CustomDataStore.Instance.InsertSmartlinkIntoDB(anchorTerm, anchorItem.Item1, anchorItem.Item2, anchorItem.Item3) && result;

            return result;
        }

        protected override bool Update(ContentMarkupDAO contentMarkup, SyncEntityDtoMetadata syncEntityDtoMetadata)
        {
            bool retVal = false;
            long unixTime = DateTimeUtils.ConvertToUnixTimeSTamp(DateTime.Now);
            StickyUgcEntity sticky = (StickyUgcEntity)SyncUtils.CreateUgcEntity(syncEntityDtoMetadata);
            
            return retVal;

        }

    }
}

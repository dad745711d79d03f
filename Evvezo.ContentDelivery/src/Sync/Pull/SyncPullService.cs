/*
 * Pulls remote changes for one product from a sync client, applies each returned entity locally,
 * acknowledges the pull and tells subscribers what changed. PullRemoteUpdates drives the flow. The
 * raw response becomes a SyncPullDto, and each entity is recorded in the client store and passed
 * to a handler chosen by its entity type. The entity GUIDs that failed, whether reported by the
 * server or by the handlers, go back with the sync token in the acknowledgement. After a
 * successful acknowledgement, entity statuses and other users' records are updated, and an event
 * then lists the UGC types of the entities that did not fail.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using System.Threading.Tasks;
using Evvezo.ContentDelivery.Sync.Dto;
using Evvezo.ContentDelivery.Sync.Pull.Handlers;
using Evvezo.DataAccess;
using Misc;
using UgcType = Misc.Enumerations.UgcType;

namespace Evvezo.ContentDelivery.Sync.Pull
{
    public class SyncPullService
    {
        /// <summary>
        /// Subscribers receive the service as sender, plus a tuple of the product id and the set of
        /// UGC types that synced without failure.
        /// </summary>
        public delegate void SyncPullEventDelegate(object e, Tuple<string, HashSet<UgcType>> args);

        public event SyncPullEventDelegate SyncPullCompletedEvent;

        public const string TEst = "{\n\"syncToken\":\"9e10542f-7f6c-4855-9006-%%TIMESTAMP%%\",\n\"syncEntities\":[\n   {\n\t\"entityGuid\":\"1-highlight-%%TIMESTAMP%%\",\n    \"entity\":{\n       \"contentMarkup\":{\n           \"version\":1,\n           \"status\":1,\n           \"deviceId\":1,\n           \"productId\":\"%%PRODUCT_ID%%\",\n           \"absolutePageNumber\":\"3\",\n           \"kUserId\":9,\n           \"contentMarkupTypeId\":2,\n           \"entityGuid\":\"1-highlight-%%TIMESTAMP%%\",\n           \"visible\":1\n       },\n       \"startPosition\":{\n           \"textSpanIndex\":4,\n           \"textTokenIndex\":4\n       },\n       \"endPosition\":{\n           \"textSpanIndex\":11,\n           \"textTokenIndex\":2\n       },\n       \"highlightType\":\"yellow\"\n     },   \n\t\"entityType\":\"highlight\"\n  },\n\n  {\n    \"entityGuid\":\"1-sticky-%%TIMESTAMP%%\",\n    \"entity\":{\n       \"id\":140,\n       \"text\":\"ha ha haaa\",\n       \"width\":300,\n       \"contentMarkup\":{\n           \"version\":3,\n           \"status\":1,\n           \"deviceId\":1,\n           \"productId\":\"%%PRODUCT_ID%%\",\n           \"absolutePageNumber\":\"3\",\n           \"kUserId\":9,\n           \"contentMarkupTypeId\":1,\n           \"entityGuid\":\"1-sticky-%%TIMESTAMP%%\",\n           \"visible\":1\n       },\n       \"leftPos\":275,\n       \"topPos\":223,\n       \"height\":300,\n       \"highlightId\":null,\n       \"contentMarkupId\":null,\n       \"highlightGuid\":\"1-highlight-%%TIMESTAMP%%\"\n   },\n\n   \"entityType\":\"sticky\",\n   \"createdTimestamp\":\"2012-05-21\",\n   \"modifiedTimestamp\":\"2012-05-21\"\n   },\n   \n   {\n    \"entityGuid\":\"1-bookmark-%%TIMESTAMP%%\",\n    \"entity\":{\n       \"id\":140,\n       \"text\":\"ha ha haaa\",\n       \"width\":300,\n       \"contentMarkup\":{\n           \"version\":3,\n           \"status\":1,\n           \"deviceId\":1,\n           \"productId\":\"%%PRODUCT_ID%%\",\n           \"absolutePageNumber\":\"3\",\n           \"kUserId\":9,\n           \"contentMarkupTypeId\":3,\n           \"entityGuid\":\"1-bookmark-%%TIMESTAMP%%\",\n           \"visible\":1\n       },\n       \"bookmarkName\":\"bookmarkName-%%TIMESTAMP%%\"\n   },\n\n   \"entityType\":\"bookmark\",\n   \"createdTimestamp\":\"2012-05-21\",\n   \"modifiedTimestamp\":\"2012-05-21\"\n   }\n]\n}";
        public const string SmartlinksTest = "{\"syncToken\":\"2817d258-db3c-4e10-b940-7d0efd300396\",\"syncEntities\":[{\"version\":1,\"userId\":17,\"deviceId\":2099,\"productId\":\"txt9780077418315\",\"entityGuid\":\"2099-anchorTerm-1341480259299\",\"entity\":\"{\\\"name\\\":\\\"Google\\\",\\\"id\\\":158,\\\"version\\\":1,\\\"status\\\":1,\\\"deviceId\\\":0,\\\"productId\\\":\\\"txt9780077418315\\\",\\\"smartTermRating\\\":null,\\\"productVersion\\\":1,\\\"entityGuid\\\":\\\"2099-anchorTerm-1341480259299\\\",\\\"definition\\\":null,\\\"mediaLinkMap\\\":{},\\\"pages\\\":[26,26],\\\"pageBoxes\\\":{\\\"26\\\":null},\\\"section\\\":null,\\\"region\\\":null,\\\"pronounciationUrl\\\":null,\\\"sourceType\\\":2,\\\"termType\\\":\\\"Text\\\",\\\"pageLabelRange\\\":null,\\\"comments\\\":null,\\\"kuserId\\\":22,\\\"mediaLinkList\\\":[{\\\"properties\\\":null,\\\"target\\\":\\\"http://google.com\\\",\\\"termId\\\":0,\\\"assetType\\\":\\\"Web\\\",\\\"title\\\":\\\"Google\\\",\\\"id\\\":0}],\\\"modifiedTs\\\":null}\",\"entityType\":\"smartlink\",\"createdTimestamp\":\"2012-07-05\",\"modifiedTimestamp\":\"2012-07-05\",\"isBatch\":false}],\"batchEntities\":[]}";

        /// <summary>
        /// Each service instance owns its own client and handler factory; nothing here is shared
        /// between instances.
        /// </summary>
        SyncClient _syncClient = new SyncClient();
        SyncPullHandlerFactory syncHandlerFactory = new SyncPullHandlerFactory();

        /// <summary>
        /// Executes the sync PULL process for the given product
        /// </summary>
        /// <param name="productId"></param>
        /// <returns></returns>
        public async Task<bool> PullRemoteUpdates(string productId)
        {
            bool pullResult = false;
            LoggerFactory.Logger.LogInfo("SYNC: Started sync pulling for product:" + productId);
            // A null or empty response skips all processing, so the method returns false and
            // raises no event.
            string syncPullResponse = await this._syncClient.PullRemoteChanges(productId);
            if (!string.IsNullOrEmpty(syncPullResponse))
            {
                try
                {
                    // A null payload also ends the pull with false and no event.
                    object syncPullResponseObj = SyncUtils.GetPayload(syncPullResponse);
                    if (syncPullResponseObj != null)
                    {
                        SyncPullDto syncPullEntitiesDto = this.CreateSyncPullDto(syncPullResponseObj);

                        // Without a sync token the pull cannot be acknowledged, so nothing further
                        // happens: no ack, no status updates and no event.
                        if (!string.IsNullOrEmpty(syncPullEntitiesDto.SyncToken))
                        {
                            // This is the DTO's own list, so the AddRange below extends it in
                            // place. The server-reported failures and the locally failed GUIDs end
                            // up in one list, which is used for the ack, the status updates and
                            // the event filter.
                            List<string> failedEntitiesGuids = syncPullEntitiesDto.FailedEntityGuids;
                            // With no entities the handlers are skipped, but the token is still
                            // acknowledged with whatever failures the server reported.
                            if (syncPullEntitiesDto.SyncEntitiesDtoMetadata.Any())
                            {
                                List<string> processFailedEntitiesGuids = ProcessSyncEntitiesMetadata(syncPullEntitiesDto.SyncEntitiesDtoMetadata);
                                failedEntitiesGuids.AddRange(processFailedEntitiesGuids.AsEnumerable());
                            }

                            // The ack is sent whether or not any entity failed; the failed GUIDs
                            // travel with it.
                            bool ackResult = await this._syncClient.SendAck(productId, syncPullEntitiesDto.SyncToken, failedEntitiesGuids);

                            // Statuses and user records are written only once the server has
                            // accepted the ack. If the ack fails, the method returns false.
                            if (ackResult)
                            {
                                foreach (var syncEntity in syncPullEntitiesDto.SyncEntitiesDtoMetadata)
                                {
                                    // Entities in the failed list get status 5 and all others get
                                    // status 2. This overwrites the status 6 set when they were
                                    // first recorded.
                                    if (failedEntitiesGuids.Contains(syncEntity.EntityGuid))
                                        UpdateStatusInUgcFromCloud(syncEntity.EntityGuid, 5);
                                    else
                                        UpdateStatusInUgcFromCloud(syncEntity.EntityGuid, 2);
                                }

                                foreach (var userInfo in syncPullEntitiesDto.SyncPubSubUserInfos)
                                {
                                    UpdateUsersInKUser(userInfo.UserId, userInfo.SyncUserInfoDto);
                                }
                                pullResult = true;
                            }
                            // The event is raised even when the ack failed. Its type set comes
                            // only from entities whose GUID is not in the failed list, and the
                            // HashSet keeps each type once. For example, two bookmarks and one
                            // failed sticky yield just {Bookmark}.
                            HashSet<UgcType> syncedUgcTypes = new HashSet<UgcType>();
                            foreach (var item in syncPullEntitiesDto.SyncEntitiesDtoMetadata.Where(x => !failedEntitiesGuids.Contains(x.EntityGuid)))
                            {
                                var handler = this.syncHandlerFactory.GetHandlerFor(item.EntityType);
                                AddPullEventTypes(syncedUgcTypes, handler);
                            }
                            // Subscribers run synchronously on this call, inside the try block, so
                            // an exception they throw is caught and logged below.
                            this.RaiseSyncPullCompleted(new Tuple<string, HashSet<UgcType>>(productId, syncedUgcTypes));
                        }
                    }
                }
                catch (Exception e)
                {
                    // Any exception from parsing, handlers, the ack or subscribers lands here;
                    // pullResult then stays at whatever it reached before the throw.
                    LoggerFactory.Logger.LogError("Error while pulling smarlink entities for sync: " + e);
                }
            }

            // True only when the ack succeeded and the steps after it completed without throwing.
            return pullResult;
        }

        private void UpdateStatusInUgcFromCloud(string entityGuid, int status)
        {
            TodoClientStore.Instance.UpdateSyncUgcFromCloudDAOByEntityId(entityGuid , status);
        }

        private void UpdateUsersInKUser(int userId, dynamic userInfoDto)
        {
            // Don't update your user information in KUser
            if (userId == DeviceUtils.UserId) {
                return;
            }

            CustomDataStore.Instance.UpdateUsersFromPubSubSync(userId, userInfoDto);
        }

        private void RaiseSyncPullCompleted(Tuple<string, HashSet<UgcType>> args)
        {
            // Copying the delegate first means a subscriber that detaches between the null check
            // and the call cannot cause a null invocation.
            SyncPullEventDelegate localEvent = this.SyncPullCompletedEvent;
            if (localEvent != null)
            {
                localEvent(this, args);
            }
        }

        private List<string> ProcessSyncEntitiesMetadata(List<SyncEntityDtoMetadata> entitiesDtos)
        {
            // Only entities whose handler returns false are collected here. An exception from a
            // handler instead escapes to the caller's catch and ends the whole pull before any ack
            // is sent.
            List<string> failedEntitiesGuids = new List<string>();

            foreach (var item in entitiesDtos)
            {
                var handler = this.syncHandlerFactory.GetHandlerFor(item.EntityType);

                // Each entity is stored with its serialized DTO and status 6 before its handler
                // runs, so a record exists even if handling fails.
                TodoClientStore.Instance.CreateSyncUgcFromCloudDAO(item.EntityGuid, JsonConvert.SerializeObject(item.SyncEntityDto), Misc.Enumerations.GetUgcType(item.EntityType), string.Empty, 6);

                if (!handler.Handle(item))
                {
                    failedEntitiesGuids.Add(item.EntityGuid);
                }
            }
            return failedEntitiesGuids;
        }

        private void AddPullEventTypes(HashSet<UgcType> syncPullTypes, SyncPullHandler syncHandler)
        {
            // Maps the handler's concrete class to a UGC type. A handler of any other class adds
            // nothing, so its entities never appear in the event.
            if (syncHandler is BookmarkSyncPullHandler)
                syncPullTypes.Add(UgcType.Bookmark);

            if (syncHandler is StickySyncPullHandler)
                syncPullTypes.Add(UgcType.Sticky);

            if (syncHandler is HighlightSyncPullHandler)
                syncPullTypes.Add(UgcType.Highlight);

            if (syncHandler is SmartLinksSyncPullHandler)
                syncPullTypes.Add(UgcType.ComprehensionAids);
        }

        /// <summary>
        /// The content is dynamic, so SyncPullDto's construction is resolved at run time.
        /// </summary>
        private SyncPullDto CreateSyncPullDto(dynamic content)
        {
            SyncPullDto dto = null;
            try
            {
                LoggerFactory.Logger.LogDebug("Sync processing pull response:" + content.ToString());
                dto = new SyncPullDto(content);
            }
            catch (Exception)
            {
                LoggerFactory.Logger.LogError("SYNC: Error while parsing the sync pull request");
            }
            return dto;
        }
    }
}

/*
 * Pushes a product's locally changed user content of one type to the cloud and records the cloud's
 * answer. PushLocalChanges loads pending rows from CustomDataStore and wraps those that have
 * entity text in SyncableUgcObject. It joins their JSON into one array and sends it through
 * SyncClient. The reply is read item by item: items with error 0 get their new version stored, and
 * every returned guid is then passed to one status update. An exception thrown while sending or
 * processing is logged and yields false.
 */
using Evvezo.ContentDelivery.Sync.Push.Dto;
using Evvezo.DataAccess;
using Evvezo.DataAccess.TodoClient;
using Misc;
using static Misc.Enumerations;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;

namespace Evvezo.ContentDelivery.Sync.Push
{
    public class SyncPushService
    {
        private SyncClient _syncClient = new SyncClient();


        /// <summary>
        /// Returns true only when there was something to send, the cloud answered with a non-empty
        /// string and that answer was processed without throwing. No sendable rows, an empty reply
        /// or an exception all give false.
        /// </summary>
        public async Task<bool> PushLocalChanges(String productId, UgcType ugcType)
        {
            bool pushed = false;

            List<SyncUgcToCloudDAO> syncableObjects = CustomDataStore.Instance.GetSyncableObjectForBook(TodoClientStore.Instance.GetDataStore(), productId, SyncUtils.UgcTypeDescription[ugcType]);
            List<SyncableUgcObject> objectsToSend = new List<SyncableUgcObject>(syncableObjects.Count);
            foreach (SyncUgcToCloudDAO dao in syncableObjects)
            {
                // Rows with null or empty entity text are left out of the payload, so the list may
                // end up empty, which the count check below handles.
                if (!String.IsNullOrEmpty(dao.Entity))
                {
                    SyncableUgcObject entry = new SyncableUgcObject(dao.Entity_guid, dao.Entity, SyncUtils.GetUgcTypeEnum(dao.Entity_type), productId, (SyncStatus)dao.Sync_status);
                    objectsToSend.Add(entry);
                    
                }
            }
            if (objectsToSend.Count > 0)
            {
                LoggerFactory.Logger.LogInfo("SYNC: Started sync pushing for product:" + productId);
                String json = createJsonFromSyncableObjects(objectsToSend);

                try
                {
                    // The same ugcType is looked up in a second table, LinkUgcTypeDescription, for
                    // the client call, while the store query above uses UgcTypeDescription.
                    String responseString = await _syncClient.PushLocalChanges(productId, json, SyncUtils.LinkUgcTypeDescription[ugcType]);

                    if (!String.IsNullOrEmpty(responseString))
                    {
                        await processResponseForPushedEntities(responseString, ugcType);
                        pushed = true;
                        LoggerFactory.Logger.LogInfo("SYNC: Pushed all for product:" + productId);
                    }
                    

                }
                catch (Exception)
                {
                    LoggerFactory.Logger.LogError(String.Format("Error while trying to send push remote changes for product {0}", productId));
                }

            }

            return pushed;
        }

        

        private async Task processResponseForPushedEntities(String responseString, UgcType ugcType)
        {
            if (!String.IsNullOrEmpty(responseString))
            {
                dynamic responseJson = SyncUtils.GetPayload(responseString);

                List<String> entityGuidList = new List<String>();

                foreach (dynamic jsonObject in responseJson)
                {
                    SyncPushResponseObject responseObject = null;
                    // A malformed item is logged and skipped rather than ending the loop, so the
                    // remaining items are still applied.
                    try
                    {
                        responseObject = new SyncPushResponseObject(jsonObject);
                    }
                    catch (Exception)
                    {
                        LoggerFactory.Logger.LogError(String.Format("Wrong response item from cloud {0}", (object)jsonObject));
                    }
                   
                    if (responseObject != null && !String.IsNullOrEmpty(responseObject.EntityGuid))
                    {
                        entityGuidList.Add(responseObject.EntityGuid);
                        // Only error 0 stores the returned version, but the guid is collected
                        // either way, so items the cloud rejected still reach the status update.
                        if (responseObject.Error == 0)
                        {
                            CustomDataStore.Instance.SetSyncableObjectVersionForGuid(responseObject.Version, responseObject.EntityGuid, (int)ugcType);
                        }
                    }
               }

               await updateSyncStatusForResponseItems(entityGuidList);
            }
        }

        private async Task updateSyncStatusForResponseItems(List<String> entityGuidList)
        {
            if (entityGuidList.Count > 0)
            {
                CustomDataStore.Instance.SetSyncableObjectsStatusForGuid(TodoClientStore.Instance.GetDataStore(), entityGuidList);
            }
        }

       

        

        /// <summary>
        /// Joins each object's ToJson output with commas inside square brackets, so two entities e1
        /// and e2 give [e1,e2]. Removing the last character only drops a trailing comma when the
        /// list is non-empty, which PushLocalChanges ensures by checking the count before calling.
        /// </summary>
        private String createJsonFromSyncableObjects(List<SyncableUgcObject> syncableObjects)
        {
            StringBuilder jsonPayload = new StringBuilder();

            jsonPayload.Append("[");
            foreach (SyncableUgcObject syncUgcObject in syncableObjects)
            {
                jsonPayload.Append(syncUgcObject.ToJson());
                jsonPayload.Append(",");
            }

            jsonPayload.Remove(jsonPayload.Length - 1, 1);
            jsonPayload.Append("]");

            return jsonPayload.ToString();
        }
    }
}

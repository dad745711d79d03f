/*
 * Talks to a remote sync service for per-book user-generated content. It pulls bulk changes,
 * pushes local changes in an append or replace mode, acknowledges a pull with its sync token and
 * failed entity ids, and asks the server to initialize for this device. Each request fills a URL
 * template with the UGC host from the app resources, gets a client for that URL, adds the same
 * identity and accept headers, and marks any posted body as JSON. Request failures are caught and
 * logged, then returned as null or false. SendAck checks the token and builds the body before
 * handing off to SendPullAck.
 */
using Evvezo.ContentDelivery.Registration;
using Misc;
using Misc.Windows7;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace Evvezo.ContentDelivery.Sync
{
    /// <summary>
    /// The client class for the sync comunication
    /// </summary>
    public class SyncClient
    {
        #region Fields

        /// <summary>
        /// Created once in the constructor and reused by CreateRequestBody for every ack body.
        /// </summary>
        private JsonSerializer jsonSerializer;
        

        /// <summary>
        /// Supplies the token and email headers; BuildSyncHeaders reads them again on every
        /// request.
        /// </summary>
        private PreregistrationUtils preregistrationUtils = new PreregistrationUtils();

        /// <summary>
        /// With host H, product 42 and version 1 this gives H/reader/api/v1/bulkugc/42/1.
        /// </summary>
        private string pullBulkUrl = "{0}/reader/api/v1/bulkugc/{1}/{2}"; //{0} - syncHostUrl, {1} - productId, {2} - version
        /// <summary>
        /// The fourth slot takes requestType from PushLocalChanges unchanged, so "append" gives
        /// H/reader/api/v1/bulkugc/42/1/append.
        /// </summary>
        private string pushBulkUrl = "{0}/reader/api/v1/bulkugc/{1}/{2}/{3}"; //{0} - syncHostUrl, {1} - productId, {2} - version, {3} - append or replace

        /// <summary>
        /// The device id is read from DeviceUtils.DeviceId when the URL is built.
        /// </summary>
        private string ugcInitialization = "{0}/reader/api/v1/initialization/deviceId/{1}"; // {0} - syncHostUrl, {1} - deviceId

        #endregion

        #region Public Methods

        /// <summary>
        /// Ctor
        /// </summary>
        public SyncClient()
        {
            this.jsonSerializer = new JsonSerializer();
        }

        /// <summary>
        /// Pulls remote changes for a book
        /// </summary>
        /// <param name="productId">the book product id</param>
        /// <returns></returns>
        public async Task<string> PullRemoteChanges(string productId)
        {
            // The version slot is fixed to "1" in every bulk URL.
            string url = string.Format(this.pullBulkUrl, AppResources.AppResourceManager.Instance.UgcURL, productId, "1");

            try
            {
                // The using block disposes the client when the block ends, even when the awaited
                // call throws.
                using (var client = EvvezoHttpClientFactory.GetHttpClientForUrl(url))
                {
                    this.BuildSyncHeaders(client);
             
                    // The response text is returned as the client gives it, with no parsing here.
                    var result = await client.GetAsync();

                    return result;
                }
            }
            catch (Exception)
            {
                // Only the product id is logged, not the exception. The method then returns null,
                // so callers must treat null as a failed pull.
                LoggerFactory.Logger.LogError(String.Format("Error while trying to pull remote changes for product {0}", productId));
            }

            return null;
        }


        /// <summary>
        /// Send ugc pull ack
        /// </summary>
        /// <param name="productId"></param>
        /// <param name="body"></param>
        /// <returns></returns>
        public async Task<bool> SendPullAck(string productId, string body)
        {
            bool sendAckResult = false;
            string url = string.Format(this.pullBulkUrl, AppResources.AppResourceManager.Instance.UgcURL, productId, "1");

            // The ack endpoint is the pull URL plus "/syncToken", for example
            // H/reader/api/v1/bulkugc/42/1/syncToken.
            url += "/syncToken";

            // This is built outside the try, so an exception from the StringContent constructor,
            // such as on a null body, reaches the caller instead of being logged.
            var pushContent = new StringContent(body);

            try
            {
                using (var client = EvvezoHttpClientFactory.GetHttpClientForUrl(url))
                {
                    this.BuildSyncHeaders(client);
                    this.BuildSyncContentHeaders(pushContent);

                    sendAckResult = await client.PostAsync(pushContent, false);
                }
            }
            catch (Exception)
            {
                // Any exception makes the ack report false, including one thrown after the request
                // was sent.
                sendAckResult = false;
                LoggerFactory.Logger.LogError(String.Format("Error while trying to send pull remote changes ack for product {0}", productId));
            }

            return sendAckResult;
        }

        /// <summary>
        /// Sends local changes for a book
        /// </summary>
        /// <param name="productId">the book product id</param>
        /// <param name="entities">serialized entities</param>
        /// <param name="requestType">append or replace</param>
        /// <returns>the server response</returns>
        public async Task<string> PushLocalChanges(string productId, string entities, string requestType)
        {
            // requestType is not checked; any string is inserted into the path as given.
            string url = string.Format(this.pushBulkUrl, AppResources.AppResourceManager.Instance.UgcURL, productId, "1", requestType);

            var pushContent = new StringContent(entities);

            try
            {
                using (var client = EvvezoHttpClientFactory.GetHttpClientForUrl(url))
                {
                    this.BuildSyncHeaders(client);
                    this.BuildSyncContentHeaders(pushContent);

                    var result = await client.PostAsync(pushContent);

                    return result;
                }
            }
            catch (Exception)
            {
                LoggerFactory.Logger.LogError(String.Format("Error while trying to send push remote changes for product {0}", productId));
            }

            return null;
        }

        /// <summary>
        /// Sends an ack for a specific pull operation
        /// </summary>
        /// <param name="productId">the book product id</param>
        /// <param name="syncToken">the sync token</param>
        /// <param name="failedEntitiesGuids">the collection of the failed entities</param>
        /// <returns>true or false</returns>
        public async Task<bool> SendAck(string productId, string syncToken, List<string> failedEntitiesGuids)
        {
            bool sendAckResult = false;

            // A token that is empty, null, or the text "null" in any casing counts as missing. In
            // that case no request is sent and the method returns false.
            if (!string.IsNullOrEmpty(syncToken) && !string.Equals(syncToken, "null", StringComparison.OrdinalIgnoreCase))
            {
                // Produces {"syncToken":..., "failedEntities":[...]}; a null list is written as
                // null.
                var ackData = this.CreateRequestBody(syncToken, failedEntitiesGuids);

                // If serialization yields nothing, no ack is posted and the result stays false.
                if (!string.IsNullOrEmpty(ackData))
                {
                    sendAckResult = await this.SendPullAck(productId, ackData);
                }
            }

            return sendAckResult;
        }

        /// <summary>
        /// Triggers the initialization for a specific device
        /// </summary>
        /// <returns></returns>
        public async Task<bool> TriggerUgcInitialization()
        {
            // Assemble URL
            string url = string.Format(this.ugcInitialization,
                                       AppResources.AppResourceManager.Instance.UgcURL,
                                       DeviceUtils.DeviceId);

            // Assemble payload
            var pushContent = new StringContent(string.Empty);

            // The post carries an empty body with a JSON content type; the device id travels only
            // in the URL.
            try
            {
                using (var client = EvvezoHttpClientFactory.GetHttpClientForUrl(url))
                {
                    this.BuildSyncHeaders(client);
                    this.BuildSyncContentHeaders(pushContent);

                    // The bool from the client is returned directly as the result.
                    var result = await client.PostAsync(pushContent, false);

                    return result;
                }
            }
            catch (Exception)
            {
                // After logging, the method falls through to return false.
                LoggerFactory.Logger.LogError(String.Format("Error while trying to trigger UGC Initialization."));
            }

            return false;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Each identity header is skipped on its own when its value is null, so a request with
        /// neither still goes out with the accept headers.
        /// </summary>
        private void BuildSyncHeaders(IEvvezoHttpClient client)
        {
            if (preregistrationUtils.OathToken != null)
            {
                client.AddHeader("RequestToken", preregistrationUtils.OathToken);
            }

            if (this.preregistrationUtils.UserEmail != null)
            {
                client.AddHeader("EmailAddress", preregistrationUtils.UserEmail);
            }

            client.AddAcceptHeader("application/json");
            client.AddAcceptCharsetHeader("UTF-8");
        }

        /// <summary>
        /// Only the media type is set here; no charset is added to the content header.
        /// </summary>
        private void BuildSyncContentHeaders(HttpContent pushContent)
        {
            pushContent.Headers.ContentType = new MediaTypeHeaderValue("application/json");
        }

        private string CreateRequestBody(string _syncToken, List<string> _failedEntitiesGuids)
        {
            StringBuilder sb = new StringBuilder();

            // The anonymous type's property names become the JSON keys, so renaming them changes
            // what the server receives.
            var data = new { syncToken = _syncToken, failedEntities = _failedEntitiesGuids };

            // The JsonTextWriter writes through a StringWriter into sb, which is then returned as
            // the body text.
            this.jsonSerializer.Serialize(new JsonTextWriter(new StringWriter(sb)), data);

            return sb.ToString();
        }

        #endregion
    }
}

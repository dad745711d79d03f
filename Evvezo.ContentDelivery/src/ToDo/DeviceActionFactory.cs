/*
 * Builds actions the client itself uploads, each describing one local event: a tap to download, a
 * return flag for a page, an asset download outcome or a copy count. Each builder starts from the
 * shared default, which already holds this device's id, NOT_PROCESSED status, client type and
 * priority 0. Most payloads are anonymous objects serialized by JsonConvert, which quotes and
 * escapes the values; the asset payload is assembled from a format template, with each text value
 * passed through JsonUtils.EscapeJson.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;
using Evvezo.ContentDelivery.Registration;
using Misc;

namespace Evvezo.ContentDelivery.ToDo
{
    /// <summary>
    /// Builds outgoing client actions; each starts from BuildDefaultActionForCloud, then sets a
    /// service type and payload.
    /// </summary>
    public class DeviceActionFactory
    {
        private readonly PreregistrationUtils _preregistrationUtils;

        /// <summary>
        /// Returns 0 when no entitlement is known; non-numeric ids make Convert throw.
        /// </summary>
        public long GetEntitlementId(string product)
        {
            string entId = _preregistrationUtils.GetEntitlementId(product);
            // A null or empty id from PreregistrationUtils becomes 0, so payloads then carry an
            // entitlementId of "0".
            if (String.IsNullOrEmpty(entId))
            {
                return 0;
            }
            return Convert.ToInt64(entId);
        }

        public DeviceActionFactory(PreregistrationUtils preregistrationUtils)
        {
            _preregistrationUtils = preregistrationUtils;
        }

        public DeviceAction BuildTapToDownloadAction(string productId)
        {
            var deviceAction = BuildDefaultActionForCloud();
            deviceAction.ServiceType = DeviceAction.ServiceTypeEnum.CLOUD_CONTENT_DOWNLOAD;

            // Every member is turned into a string, so the JSON holds text values, for example
            // "entitlementId":"0" rather than a number.
            var tapToDownloadObj = new
            {
                operation = "tap",
                deviceId = DeviceUtils.DeviceId.ToString(),
                productId = productId.ToString(),
                entitlementId = GetEntitlementId(productId).ToString()
            };
            var payload = JsonConvert.SerializeObject(tapToDownloadObj);
            // Setting PayloadJson rather than Payload also fills Payload with the parsed object,
            // so the action carries both forms.
            deviceAction.PayloadJson = payload;
            return deviceAction;
        }

        /// <summary>
        /// Id is left at 0, so these actions fail IsValid and ToAckXml leaves out the id element.
        /// </summary>
        private DeviceAction BuildDefaultActionForCloud()
        {
            // The same DeviceUtils.DeviceId is passed as the expected id and assigned as DeviceId,
            // so the device id check in IsValid matches.
            var deviceAction = new DeviceAction(DeviceUtils.DeviceId)
            {
                Status = Misc.Enumerations.StatusEnum.NOT_PROCESSED,
                ActionType = DeviceAction.ActionTypeEnum.ClientType,
                DeviceId = DeviceUtils.DeviceId,
                Priority = 0
            };
            return deviceAction;
        }

        public DeviceAction BuildInvalidateReturnAction(string productId, int pageNumber)
        {
            var deviceAction = BuildDefaultActionForCloud();
            deviceAction.ServiceType = DeviceAction.ServiceTypeEnum.RETURN_FLAG;
            // pageNum stays a JSON number, and the timestamp is taken from the local clock at
            // build time.
            var invalidateReturnObj = new
            {
                productId = productId.ToString(),
                deviceId = DeviceUtils.DeviceId.ToString(),
                pageNum = pageNumber,
                timestamp = DateTimeUtils.ConvertToUnixTimeSTamp(DateTime.Now)
            };
            var payload = JsonConvert.SerializeObject(invalidateReturnObj);
            deviceAction.PayloadJson = payload;
            return deviceAction;
        }

        public DeviceAction BuildAssetDownloadAction(string productId, string assetPath, string assetType,
            bool isSuccessful, string statusMessage)
        {
            var deviceAction = BuildDefaultActionForCloud();
            deviceAction.ServiceType = DeviceAction.ServiceTypeEnum.ASSET_DOWNLOAD_STATUS;
            // The outcome is reported as one of two fixed words in the payload's status field.
            var status = isSuccessful ? "Acknowledged" : "Failure";
            // The template leaves the JSON object open so the optional statusMessage can be
            // appended before the closing brace.
            var payload = string.Format(TO_DO_AFTER_ASSSET_DOWNLOAD_TEMPLATE, DeviceUtils.DeviceId,
                JsonUtils.EscapeJson(productId), GetEntitlementId(productId), JsonUtils.EscapeJson(assetPath), JsonUtils.EscapeJson(assetType), status);
            // Traced: with "disk full" the payload ends in
            // "status":"Failure","statusMessage":"disk full"}, and with null it ends in
            // "status":"Failure"}, because the doubled braces in the format each yield one brace.
            if (statusMessage != null)
            {
                // statusMessage is escaped before it is inserted into the JSON string.
                payload += string.Format(",\"statusMessage\":\"{0}\"}}", JsonUtils.EscapeJson(statusMessage));
            }
            else
            {
                payload += "}";
            }

            // Assigns Payload, not PayloadJson, so PayloadJson stays null; persisting or
            // acknowledging this action carries no payload.
            deviceAction.Payload = payload;
            return deviceAction;
        }

        private static readonly string INVALIDATE_PAGENUMBER_TEMPLATE =
            "{{\"productId\":\"{0}\",\"deviceId\":\"{1}\", \"pageNum\":\"{2}\", \"timestamp\":\"{3}\"}}";

        /// <summary>
        /// The leading doubled brace yields one opening brace, and no closing brace is written,
        /// which is why the builder appends it. Only the text fields are escaped by the caller,
        /// while deviceId and entitlementId are numbers.
        /// </summary>
        private static readonly string TO_DO_AFTER_ASSSET_DOWNLOAD_TEMPLATE =
            "{{\"deviceId\":\"{0}\",\"productId\":\"{1}\",\"entitlementId\":\"{2}\",\"assetPath\":\"{3}\",\"assetType\":\"{4}\",\"status\":\"{5}\"";

        /// <summary>
        /// The invariant culture keeps the digits of deviceId and copyCount free of locale-specific
        /// formatting.
        /// </summary>
        public DeviceAction BuildCopyEventAction(string productId, int copyCount)
        {
            var deviceAction = BuildDefaultActionForCloud();
            var copyEventModelObj = new
            {
                productId = productId,
                deviceId = DeviceUtils.DeviceId.ToString(CultureInfo.InvariantCulture),
                copyCount = copyCount.ToString(CultureInfo.InvariantCulture),
                timestamp = DateTimeUtils.ConvertToUnixTimeSTamp(DateTime.Now)
            };

            deviceAction.ServiceType = DeviceAction.ServiceTypeEnum.COPY_PASTE;
            deviceAction.PayloadJson = JsonConvert.SerializeObject(copyEventModelObj);
            return deviceAction;
        }
    }
}

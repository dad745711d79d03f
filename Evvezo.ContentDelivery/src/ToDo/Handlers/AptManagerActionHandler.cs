/*
 * Handles apt-manager actions by reading productId, distribution, section, token and action from
 * the dynamic payload, failing if any is null or empty. For "add" it builds a repository URL from
 * the CDS base URL and payload fields and stores it as a cover or content URL, chosen by
 * payload.type. For "remove" it deletes that URL. Any other action value fails.
 */
using Evvezo.ContentDelivery.Registration;
using System;
using System.Threading.Tasks;

namespace Evvezo.ContentDelivery.ToDo.Handlers
{
    class AptManagerActionHandler : ActionHandler
    {
        /// <summary>
        /// Slots are base URL, token, distribution and section. For example base B, token t,
        /// distribution d and section s give "B/t/dists/d/s/binary-armel/".
        /// </summary>
        private const string AptManagerUrlPattern = "{0}/{1}/dists/{2}/{3}/binary-armel/";
        private readonly PreregistrationUtils _preregistrationUtils = new PreregistrationUtils();

        public AptManagerActionHandler()
        {
            // Both types are accepted here, though the factory builds UPDATE_CONTENT handlers from
            // a different class.
            AcceptedServices.Add(DeviceAction.ServiceTypeEnum.APT_MANAGER);
            AcceptedServices.Add(DeviceAction.ServiceTypeEnum.UPDATE_CONTENT);
        }

        protected override async Task<DeviceActionHandlingResult> HandleInternal(DeviceAction action)
        {
            dynamic payLoad = action.Payload;

            string productId = payLoad.productId;
            string distribution = payLoad.distribution;
            string section = payLoad.section;
            string token = payLoad.token;
            string actionToback = payLoad.action;

            if (String.IsNullOrEmpty(productId)
                || String.IsNullOrEmpty(distribution)
                || String.IsNullOrEmpty(section)
                || String.IsNullOrEmpty(token)
                || String.IsNullOrEmpty(actionToback))
            {
                Misc.LoggerFactory.Logger.LogError("Payload has blank productId, distribution, section, token or action. Skipping action: " + action);
                return DeviceActionHandlingResult.Failed;
            }

            if (string.Equals(actionToback, "add", StringComparison.OrdinalIgnoreCase))
            {
                var url = String.Format(AptManagerUrlPattern, AppResources.AppResourceManager.Instance.CdsBaseURL, token, distribution, section);
                // The formatted string always contains the literal path segments, so this branch
                // is taken on every "add".
                if (!String.IsNullOrEmpty(url))
                {
                    // Succeeded is returned even when SaveUrl stores nothing because type is null
                    // or unrecognised. The Id is then recorded as processed and not retried.
                    SaveUrl(action, productId, url);
                    Misc.LoggerFactory.Logger.LogInfo(String.Format("AptManagerActionHandler -> added URL {0} for productId={1}", url, productId));
                    return DeviceActionHandlingResult.Succeeded;
                }
            }
            else if (string.Equals(actionToback, "remove", StringComparison.OrdinalIgnoreCase))
            {
                // As with add, success is reported whether or not RemoveUrl removed anything.
                RemoveUrl(action, productId);
                Misc.LoggerFactory.Logger.LogInfo(String.Format("AptManagerActionHandler -> removed URL for productId={0}", productId));
                return DeviceActionHandlingResult.Succeeded;
            }

            return DeviceActionHandlingResult.Failed;
        }

        /// <summary>
        /// payload.type picks the store: "meta" removes the cover URL, "content" the content URL.
        /// Null or any other value does nothing.
        /// </summary>
        private void RemoveUrl(DeviceAction action, string productId)
        {
            string target = action.Payload.type;
            if (target == null)
            {
                return;
            }

            switch (target)
            {
                case "meta":
                    _preregistrationUtils.RemoveCoverUrl(productId);
                    break;

                case "content":
                    _preregistrationUtils.RemoveContentUrl(productId);
                    break;
            }
        }

        /// <summary>
        /// Uses the same type rules as RemoveUrl, adding the URL instead.
        /// </summary>
        private void SaveUrl(DeviceAction action, string productId, string url)
        {
            string payloadType = action.Payload.type;
            if (payloadType == null)
            {
                return;
            }
            switch (payloadType)
            {
                case "meta":
                    _preregistrationUtils.AddCoverUrl(productId, url);
                    break;

                case "content":
                    _preregistrationUtils.AddContentUrl(productId, url);
                    break;
            }
        }
    }
}

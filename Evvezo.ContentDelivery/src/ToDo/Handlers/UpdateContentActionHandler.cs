/*
 * Handles content-update device actions: it reads fields from the action's dynamic payload, builds
 * a download URL and passes a cover or book download ticket to the shared download manager. The
 * URL comes from a stored pre-registration base URL for the product when one exists. Otherwise it
 * is built from a pattern with the configured base URL, token, distribution, section and file
 * name. Before a cover download, any book already stored for the product is cleaned up. Failures
 * are counted per URL in state kept on the handler, which decides whether an exception is rethrown
 * or swallowed.
 */
using Evvezo.ContentDelivery.Download;
using Evvezo.ContentDelivery.Ootbe;
using Evvezo.ContentDelivery.Registration;
using Evvezo.DataAccess;
using Misc;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Evvezo.DataAccess.BookReader;

namespace Evvezo.ContentDelivery.ToDo.Handlers
{
    class UpdateContentActionHandler : ActionHandler
    {
        private PreregistrationUtils _preregistrationUtils = new PreregistrationUtils();
        /// <summary>
        /// Placeholders as filled later: {0} configured base URL, {1} token, {2} distribution, {3}
        /// section, {4} file name.
        /// </summary>
        private const string DownloadUrlPattern = "{0}/{1}/dists/{2}/{3}/binary-armel/{4}";

        /// <summary>
        /// Failure counts keyed by final URL, kept for the handler's lifetime across actions and
        /// read by the catch block to limit rethrows.
        /// </summary>
        public Dictionary<string, int> _errorsPerUrl = new Dictionary<string, int>();

        public UpdateContentActionHandler()
        {
            // Registers the UPDATE_CONTENT service type so this handler accepts those actions.
            AcceptedServices.Add(DeviceAction.ServiceTypeEnum.UPDATE_CONTENT);
        }

        protected async override Task<DeviceActionHandlingResult> HandleInternal(DeviceAction action)
        {
            DeviceActionHandlingResult result = DeviceActionHandlingResult.Failed;
            string finalUrl = string.Empty;
            try
            {
                dynamic payload = action.Payload;

                string fileName = payload.fileName;
                string productId = payload.productId;
                string distribution = payload.distribution;
                string section = payload.section;
                string token = payload.token;
                string publisherName = payload.packageInfo;
                // A missing entitlementId becomes 0, which passes the negative check below.
                long entitlementId = payload.entitlementId ?? 0;

                // The entitlement id is recorded before validation, so it is stored even when the
                // action is later rejected.
                _preregistrationUtils.AddEntitlementId(productId, entitlementId.ToString());

                string oldVersionBaseUrl = getOldVersionBaseUrl(action, productId);

                // Blank fields only fail the action when no pre-registration base URL exists; with
                // such a URL only fileName is used, appended to it.
                if (string.IsNullOrEmpty(fileName) || string.IsNullOrEmpty(productId) ||
                    string.IsNullOrEmpty(distribution) || string.IsNullOrEmpty(section) ||
                    string.IsNullOrEmpty(token) || entitlementId < 0)
                {
                    if (string.IsNullOrEmpty(oldVersionBaseUrl))
                    {
                        string message = "Payload has (blank fileName, productId, distribution, section or token) and (old base url is blank)! Skipping action: " + action;
                        LoggerFactory.Logger.LogWarning(message);
                        return DeviceActionHandlingResult.Failed;
                    }
                }

                if (!string.IsNullOrEmpty(oldVersionBaseUrl))
                {
                    // Plain concatenation, so the stored base URL must already end with its
                    // separator; a blank fileName yields just the base URL.
                    finalUrl = oldVersionBaseUrl + fileName;
                }
                else
                {
                    finalUrl = string.Format(DownloadUrlPattern, AppResources.AppResourceManager.Instance.CdsBaseURL, token, distribution, section, fileName);
                }

                // A null type fails here after the URL is built; a type other than "meta" or
                // "content" skips the switch and returns Failed.
                string type = action.Payload.type;

                if (type == null)
                {
                    return DeviceActionHandlingResult.Failed;
                }

                switch (type)
                {
                    case "meta":

                        if (action.Payload.bookData != null)
                        {
                            // Saves the raw book data under a per-product key such as
                            // cover_<productId>.json.
                            DeviceUtils.SetValue("cover_" + productId + ".json", action.Payload.bookData.ToString());
                        }

                        // If the product already has a content record, the old book is removed
                        // before its new cover is fetched, and listeners are told only when
                        // removal reports success.
                        ContentDAO content = CustomDataStore.Instance.GetContentById(ContentManagerStore.Instance.ContentTable, productId).FirstOrDefault();

                        if (content != null) 
                        {
                            var isDeleted = await new BookCleanupProcessor().CleanupBook(productId, false);

                            if (isDeleted) 
                            {
                                ToDoManager.OnBookUpdatedEvent(new BookNotificationArgs(productId, NotificationType.BookDeleted));
                            }
                        }

                        LoggerFactory.Logger.LogInfo("UpdateContentActionHandler -> starting cover download for productId=" + productId);

                        if (action.Payload.bookData != null)
                        {
                            // BookData receives the whole payload JSON, not only the bookData
                            // part.
                            result = await DownloadManager.Instance.DownloadTicket(new CoverDownloadTicket()
                            {
                                FileName = fileName,
                                ProdId = productId,
                                Url = finalUrl,
                                Package = publisherName,
                                BookData = action.PayloadJson
                            });
                        }
                        else
                        {
                            result = await DownloadManager.Instance.DownloadTicket(new CoverDownloadTicket()
                            {
                                FileName = fileName,
                                ProdId = productId,
                                Url = finalUrl,
                                Package = publisherName,
                            });
                        }

                        LoggerFactory.Logger.LogInfo(String.Format("UpdateContentActionHandler -> downloaded cover for productId={0}", productId));
                        break;

                    case "content":

                        LoggerFactory.Logger.LogInfo("UpdateContentActionHandler -> starting content download for productId=" + productId);

                        result = await DownloadManager.Instance.DownloadTicket(new BookDownloadTicket()
                        {
                            FileName = fileName,
                            ProdId = productId,
                            Url = finalUrl,
                            Package = publisherName
                        });

                        LoggerFactory.Logger.LogInfo(String.Format("UpdateContentActionHandler -> downloaded content for productId={0}", productId));
                        break;
                }
            }
            catch (Exception ex)
            {
                LoggerFactory.Logger.LogError(ex);
                result = DeviceActionHandlingResult.Failed;
                // Worked trace for one URL: 1st failure adds count 1 and rethrows, 2nd raises it
                // to 2 and rethrows, 3rd raises it to 3 and rethrows, 4th and later are swallowed
                // and return Failed. An exception before finalUrl is set is counted under the
                // empty string.
                if (_errorsPerUrl.ContainsKey(finalUrl))
                {
                    if (_errorsPerUrl[finalUrl] < 3)
                    {
                        _errorsPerUrl[finalUrl]++;
                        throw;
                    }
                    //skip this action for now...
                }
                else
                {
                    _errorsPerUrl.Add(finalUrl, 1);
                    throw;
                }
            }
            return result;
        }

        private string getOldVersionBaseUrl(DeviceAction action, string productId)
        {
            // Uses the same type values as the handler: "meta" selects the stored cover URL and
            // "content" the stored content URL.
            string pathType = action.Payload.type;
            if (pathType == null)
            {
                return string.Empty;
            }

            switch (pathType)
            {
                case "meta":
                    return _preregistrationUtils.GetCoverUrl(productId);
                case "content":
                    return _preregistrationUtils.GetContentUrl(productId);
            }

            // Unknown types yield an empty string, which makes the handler fall back to the URL
            // pattern.
            return string.Empty;
        }
    }
}

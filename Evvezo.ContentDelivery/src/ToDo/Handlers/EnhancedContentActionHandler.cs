/*
 * Turns an ENHANCED_CONTENT device action into a download ticket and awaits the shared download
 * manager with it. The payload must carry productId, downloadUrl and type, and type must match the
 * expected string exactly. The ticket's package, file name and full URL are built from the id and
 * the URL. The download result is logged and returned, and any exception during the download
 * becomes Failed.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Evvezo.ContentDelivery.Download;
using Evvezo.ContentDelivery.Ootbe;
using Misc;

namespace Evvezo.ContentDelivery.ToDo.Handlers
{
    internal class EnhancedContentActionHandler : ActionHandler
    {
        private readonly string PAYLOAD_TYPE = "EnhancedContent";

        public EnhancedContentActionHandler()
        {
            this.AcceptedServices.Add(DeviceAction.ServiceTypeEnum.ENHANCED_CONTENT);
        }

        protected async override Task<DeviceActionHandlingResult> HandleInternal(DeviceAction action)
        {
            DeviceActionHandlingResult ret = DeviceActionHandlingResult.Failed;

            dynamic payload = action.Payload;
            string productId = payload.productId;
            string downloadUrl = payload.downloadUrl;
            string type = payload.type;

            if (String.IsNullOrEmpty(productId) || String.IsNullOrEmpty(downloadUrl) || String.IsNullOrEmpty(type))
            {
                LoggerFactory.Logger.LogError("Payload has (blank productId, downloadUrl or type) ! Skipping action: " + action);
                return DeviceActionHandlingResult.Failed;
            }

            // Any other type, compared case-sensitively, returns Failed without logging.
            if (!type.Equals(this.PAYLOAD_TYPE)) return ret;

            var package = productId + "-enhancedContent";
            // With productId "p1" and downloadUrl "a/b/file.zip", package is "p1-enhancedContent"
            // and filename is "p1-enhancedContent/file.zip". A URL ending in "/" yields an empty
            // last segment.
            var filename = String.Format("{0}/{1}", package, downloadUrl.Split(new String[] { "/" }, StringSplitOptions.None).Last());
            // downloadUrl is appended to the base URL unchanged, so any separator between them has
            // to come from one of the two values.
            var shareUrl = String.Format("{0}{1}",AppResources.AppResourceManager.Instance.CdsBaseURL, downloadUrl);

            ECDownloadTicket ticket = new ECDownloadTicket
            {
                Package = package,
                FileName = filename,
                ProdId = productId,
                Url = shareUrl,
                FromOotbe = false
            };

            try
            {
                ret = await DownloadManager.Instance.DownloadTicket(ticket);
                if(ret == DeviceActionHandlingResult.Succeeded)
                {
                    LoggerFactory.Logger.LogInfo(string.Format("EnhancedContentIndexActionHandler -> downloaded enhanced content for productId={0}", productId));
                }
                else
                {
                    LoggerFactory.Logger.LogError(string.Format("EnhancedContentIndexActionHandler -> failed to download enhanced content for productId={0}", productId));
                }
                    
            }
            catch (Exception ex)
            {
                LoggerFactory.Logger.LogError(ex);
                ret = DeviceActionHandlingResult.Failed;
            }

            return ret;
        }
    }
}

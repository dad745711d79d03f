/*
 * Handles BOOK_INDEX device actions by turning the payload into an index download ticket for the
 * download manager. The productId, downloadUrl and type fields are read from a dynamic payload,
 * and all three must be non-empty. Only the type "BookIndex" starts a download. Any other type
 * skips the download and returns Failed without logging. An exception during the download is
 * caught and also becomes Failed.
 */
using Evvezo.ContentDelivery.Download;
using Evvezo.ContentDelivery.Ootbe;
using Misc;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Evvezo.ContentDelivery.ToDo.Handlers
{
    class BookIndexActionHandler : ActionHandler
    {
        private readonly string PAYLOAD_TYPE = "BookIndex";

        public BookIndexActionHandler()
        {
            // Adds BOOK_INDEX to the accepted service types held by the ActionHandler base class.
            AcceptedServices.Add(DeviceAction.ServiceTypeEnum.BOOK_INDEX);
        }

        protected async override Task<DeviceActionHandlingResult> HandleInternal(DeviceAction action)
        {
            DeviceActionHandlingResult result = DeviceActionHandlingResult.Failed;

            dynamic payload = action.Payload;
            string productId = payload.productId;
            string downloadUrl = payload.downloadUrl;
            string bookType = payload.type;

            if (String.IsNullOrEmpty(productId) || String.IsNullOrEmpty(downloadUrl) || String.IsNullOrEmpty(bookType))
            {
                LoggerFactory.Logger.LogError("Payload has (blank productId, downloadUrl or type) ! Skipping action: " + action);
                return DeviceActionHandlingResult.Failed;
            }

            if (bookType.Equals(PAYLOAD_TYPE))
            {
                string package = productId + "-searchindex";
                // Example: productId "P1" with downloadUrl "/idx/index.zip" gives package
                // "P1-searchindex" and fileName "P1-searchindex/index.zip".
                string fileName = string.Format("{0}/{1}", package, downloadUrl.Split('/').Last());
                // The base URL and downloadUrl are joined with no separator, so any slash between
                // them has to come from one of the two values.
                string fullUrl = string.Format("{0}{1}", AppResources.AppResourceManager.Instance.CdsBaseURL, downloadUrl);

                var indexDownloadTicket = new IndexDownloadTicket
                {
                    Package = package,
                    FileName = fileName,
                    ProdId = productId,
                    Url = fullUrl,
                    FromOotbe = false,
                };

                try
                {
                    // The handler returns whatever result the download manager reports for the
                    // ticket.
                    result = await DownloadManager.Instance.DownloadTicket(indexDownloadTicket);
        
                    LoggerFactory.Logger.LogInfo(string.Format("BookIndexActionHandler -> downloaded index for productId={0}", productId));
                }
                catch (Exception)
                {
                    result = DeviceActionHandlingResult.Failed;
                }


            }
            return result;
        }
    }
}

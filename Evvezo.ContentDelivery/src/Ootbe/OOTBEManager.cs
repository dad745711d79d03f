using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using AppResources;
using Evvezo.ContentDelivery.Download;
using Evvezo.ContentDelivery.Model;
using Misc;
using Misc.Windows7;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Evvezo.ContentDelivery.Ootbe
{
    /// <summary>
    /// Out-of-box experience: fetches the list of packages every new installation gets (for the
    /// user's culture), queues them on the download manager and reports the books it installs.
    /// Once the whole queue has been installed the OOBE download is stored as complete and is not
    /// fetched again: later starts only report the books installed and the download's success.
    /// </summary>
    public class OOTBEManager
    {
        private readonly CultureInfo _culture;

        public event EventHandler OOTBEDownloadSucceeded;

        public event Action<BookData> AddBookDataToModel;

        public OOTBEManager(CultureInfo culture)
        {
            _culture = culture;
        }

        /// <summary>
        /// The list is a JSON object whose "packages" array holds one entry per package:
        /// productId, type ("meta" for a cover, "content" for the book), fileName, url, package
        /// (the folder it is unpacked into) and, for covers, bookData.
        /// </summary>
        public async Task GetOotbeBooks()
        {
            DownloadManager.Instance.AddBookDataToModel -= DownloadManagerAddBookDataToModel;
            DownloadManager.Instance.AddBookDataToModel += DownloadManagerAddBookDataToModel;

            var storageWrapper = WindowsStorageWrapperFactory.GetWrapper();
            if (Equals(storageWrapper.CheckOOBEDownloadComplete(), AppResourceManager.Instance.LocalSettings_OOBEDownloadCompleteStatusYES))
            {
                OnOOTBEDownloadSucceeded();
                return;
            }

            var tickets = new List<BaseDownloadTicket>();
            try
            {
                var url = string.Format("{0}?culture={1}", AppResourceManager.Instance.OOBEPackagesJSONDownloadURL, _culture.Name);
                string packagesJson;
                using (var httpClient = EvvezoHttpClientFactory.GetHttpClientForUrl(url))
                {
                    packagesJson = await httpClient.GetAsync();
                }

                foreach (JObject package in (JArray)JObject.Parse(packagesJson)["packages"])
                {
                    string productId = (string)package["productId"];
                    string type = (string)package["type"];
                    if (type == "meta")
                    {
                        // Stored as the to-do cover action stores it, for the meta installer.
                        if (package["bookData"] != null)
                        {
                            DeviceUtils.SetValue("cover_" + productId + ".json", package["bookData"].ToString());
                        }
                        tickets.Add(new CoverDownloadTicket
                        {
                            ProdId = productId,
                            FileName = (string)package["fileName"],
                            Url = (string)package["url"],
                            Package = (string)package["package"],
                            FromOotbe = true,
                            BookData = package["bookData"] != null ? package.ToString(Formatting.None) : null
                        });
                    }
                    else if (type == "content")
                    {
                        tickets.Add(new BookDownloadTicket
                        {
                            ProdId = productId,
                            FileName = (string)package["fileName"],
                            Url = (string)package["url"],
                            Package = (string)package["package"],
                            FromOotbe = true
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerFactory.Logger.LogError("Failed to fetch the OOBE package list: " + ex);
                return;
            }

            DownloadManager.Instance.QueueEmptied -= DownloadManagerQueueEmptied;
            DownloadManager.Instance.QueueEmptied += DownloadManagerQueueEmptied;

            await DownloadManager.Instance.DownloadTickets(tickets);
        }

        /// <summary>
        /// Every book the download manager installs is passed on, not only the out-of-box ones.
        /// </summary>
        private void DownloadManagerAddBookDataToModel(BookData data)
        {
            if (AddBookDataToModel != null)
            {
                AddBookDataToModel(data);
            }
        }

        private void DownloadManagerQueueEmptied(object sender, EventArgs args)
        {
            DownloadManager.Instance.QueueEmptied -= DownloadManagerQueueEmptied;
            WindowsStorageWrapperFactory.GetWrapper().SetOOBEDownloadComplete(true);
            OnOOTBEDownloadSucceeded();
        }

        private void OnOOTBEDownloadSucceeded()
        {
            if (OOTBEDownloadSucceeded != null)
            {
                OOTBEDownloadSucceeded(this, EventArgs.Empty);
            }
        }
    }
}

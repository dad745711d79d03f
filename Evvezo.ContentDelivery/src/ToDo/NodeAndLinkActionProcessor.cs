/*
 * Handles a device action carrying a business token: it points the native client at the current
 * proxy and has it process the token against the local database. Any license it returns is stored
 * both in the license table and in the in-memory license cache, and a missing expected license
 * raises a DrmLicenseDownloadFailed notification. Failures of any kind return false, with
 * exceptions logged and swallowed.
 */
using System;
using Misc;
using Evvezo.DataAccess;
using NativeReader;

namespace Evvezo.ContentDelivery.ToDo
{
    public class NodeAndLinkActionProcessor
    {
        public bool Process(DeviceAction action)
        {
            var retValue = false;

            try
            {
                // The payload is read dynamically, so a missing member throws at runtime, lands in
                // the catch and returns false.
                dynamic payload = action.Payload;
                string businessToken = payload.businessToken;

                string productId = payload.productId;
                // A null id becomes empty so logging and the later check treat both alike; an
                // empty id with no license still counts as success.
                if (string.IsNullOrEmpty(productId))
                {
                    productId = "";
                }

                // process tokens first
                string soDbLocation = DeviceUtils.SushiDbLocation;
                string deviceName = DeviceUtils.DeviceName;
                var proxyAddress = DeviceUtils.HttpProxyUri;
                // The proxy is set on every call from the current device setting, before the token
                // is processed.
                if (null == proxyAddress)
                {
                    NativeReader.EvvezoSushiClient.SetProxy("", 0);
                }
                else
                {
                    NativeReader.EvvezoSushiClient.SetProxy(proxyAddress.Host, proxyAddress.Port);
                }

                EvvezoProcessBusinessTokenResult processTokenResult = NativeReader.EvvezoSushiClient.ProcessBusinessToken(soDbLocation, deviceName, businessToken);
                // Any nonzero error code stops here, before the table or cache is touched.
                if (processTokenResult.errorCode != 0)
                {
                    LoggerFactory.Logger.LogError("Failed to process the token for product " + productId + " because of " + processTokenResult.errorMsg + ". Error code is " + processTokenResult.errorCode);
                    return false;
                }

                if (!string.IsNullOrEmpty(processTokenResult.license))
                {
                    // update license table with value
                    var licenseInDb = ContentManagerStore.Instance.FindProductLicenseDAOByProductId(productId);
                    // An existing row is updated in place, keeping its creation time and id, with
                    // update flag 1; otherwise a new row gets flag 0 and both timestamps set to
                    // now.
                    if (licenseInDb.Count > 0)
                    {
                        ContentManagerStore.Instance.UpdateProductLicenseDAO(productId, processTokenResult.license,
                            1,
                            licenseInDb[0].Created_ts, DeviceUtils.EpochTimeSec,
                            licenseInDb[0].Id);
                    }
                    else
                    {
                        ContentManagerStore.Instance.CreateProductLicenseDAO(productId,
                            processTokenResult.license, 0, DeviceUtils.EpochTimeSec, DeviceUtils.EpochTimeSec);
                    }
                    //add to the cache
                    var productLicense = new NativeReader.ProductLicense
                    {
                        productId = productId,
                        licenseInfo = processTokenResult.license,
                        licenseUpdate = licenseInDb.Count > 0 ? 1 : 0
                    };
                    // licenseInDb was read before the write, so the cache flag is 1 only when a
                    // row already existed.
                    NativeReader.ProductLicenseManager.Instance().addLicense(productLicense);
                }
                else if (!string.IsNullOrEmpty(productId))
                {
                    var errorMsg = "Expected license is missing for product " + productId;
                    LoggerFactory.Logger.LogError(errorMsg);
                    ToDoManager.OnBookUpdatedEvent(new BookNotificationArgs(productId, NotificationType.DrmLicenseDownloadFailed));
                    return false;
                }

                return true;
            }
            catch (Exception exception)
            {
                LoggerFactory.Logger.LogError("Failed to process tokens" + exception);
                retValue = false;
            }
            return retValue;
        }
    }
}

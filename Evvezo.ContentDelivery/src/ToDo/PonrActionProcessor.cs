/*
 * Clears the return state of one product in the native license manager, using the product id
 * nested under the payload's Data member.
 */
using System;
using NativeReader;
using Misc;

namespace Evvezo.ContentDelivery.ToDo
{
    class PonrActionProcessor
    {
        public bool Process(DeviceAction action)
        {
            var retValue = false;

            try
            {
                dynamic payload = action.Payload;
                string data = payload.Data.product_id;
                // An empty or null id means nothing to invalidate and counts as success; a missing
                // Data member throws and yields false.
                if (String.IsNullOrEmpty(data))
                {
                    return true;
                }

                return ProductLicenseManager.Instance().invalidateReturn(DeviceUtils.SushiDbLocation,
                    DeviceUtils.DeviceName,
                    data);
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

/*
 * Registers the device once with a preregistration service and caches the reply. The call returns
 * early if the utils object already has parsed data, or if DeviceUtils holds a cached reply, which
 * is then copied into the utils object. Otherwise it posts the device's network addresses, model,
 * OS, build and app version numbers, and a new GUID. It stores the reply, reads the device name
 * from it, and only then updates the shared cache. Any exception clears the reply on the utils
 * object, shows a toast and logs the error; the exception is not rethrown.
 */
using Misc;
using Misc.Windows7;
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace Evvezo.ContentDelivery.Registration
{
    class PreregistrationManager
    {
        private const String FeaturesKey = "featureSet";

        public async System.Threading.Tasks.Task SendDeviceCredentials(PreregistrationUtils preregistrationUtils)
        {
            var preregParams = preregistrationUtils.PreregistrationData;
            // Non-null parsed data means this device is already registered, so no request is sent.
            if (preregParams != null)
            {
                return; // Already preregistered
            }

            // The cached reply on DeviceUtils is reused without a network call.
            if (!String.IsNullOrEmpty(DeviceUtils.PreregistrationStringData))
            {
                preregistrationUtils.PreregistrationStringData = DeviceUtils.PreregistrationStringData;
                return;
            }

            var persoUrlBase = AppResources.AppResourceManager.Instance.PersoBaseURL;

            // A new GUID is made on each call that reaches the network and is sent as the "model"
            // parameter. The device model string goes separately as "deviceType".
            var deviceId = Guid.NewGuid().ToString();


            var deviceModelString = AppResources.AppResourceManager.Instance.DeviceModelString;
            var dataludeDeviceAppOsVersion = AppResources.AppResourceManager.Instance.OSVersion;
            var dataludeDeviceAppBuildNumber = AppResources.AppResourceManager.Instance.BuildNumber;
            var dataludeDeviceAppVersionNumber = AppResources.AppResourceManager.Instance.AppVersionNumber;

            // The URL format receives the base URL as {0} and the device model string as {1}.
            string url = String.Format(AppResources.AppResourceManager.Instance.PreRegistrationURLFormat, persoUrlBase, deviceModelString);


            var paramsList = new List<KeyValuePair<string, string>>();

            // Each MAC address parameter is added only when it is non-empty, so a request may
            // carry none of them.
            var wifiMacAddress = DeviceUtils.GetWifiMacAddress();
            if (!String.IsNullOrEmpty(wifiMacAddress))
            {
                paramsList.Add(new KeyValuePair<string, string>("wifiMacAddress", wifiMacAddress));
            }

            var btMacAddress = DeviceUtils.GetBluetoothMacAddress();
            if (!String.IsNullOrEmpty(btMacAddress))
            {
                paramsList.Add(new KeyValuePair<string, string>("bluetoothMacAddress", btMacAddress));
            }

            var ethernetMacAddress = DeviceUtils.GetEthernetMacAddress();
            if (!String.IsNullOrEmpty(ethernetMacAddress))
            {
                paramsList.Add(new KeyValuePair<string, string>("ethernetMacAddress", ethernetMacAddress));
            }

            paramsList.Add(new KeyValuePair<string, string>("deviceType", deviceModelString));
            paramsList.Add(new KeyValuePair<string, string>("os", dataludeDeviceAppOsVersion));
            paramsList.Add(new KeyValuePair<string, string>("model", deviceId));
            paramsList.Add(new KeyValuePair<string, string>("buildNumber", dataludeDeviceAppBuildNumber));
            paramsList.Add(new KeyValuePair<string, string>("appVersionInt", dataludeDeviceAppVersionNumber));


            // The body encoding of the parameter list is decided by GetPreregRequestBodyData.
            string postContents = preregistrationUtils.GetPreregRequestBodyData(paramsList);

            try
            {
                // The using block disposes the client once the post and the reading of the reply
                // finish, and also when they throw.
                using (IEvvezoHttpClient httpClient = EvvezoHttpClientFactory.GetHttpClientForUrl(url))
                {
                    var content = new StringContent(postContents);
                    // The shared cache is written only after "deviceName" has been read from the response.
                    string preregistrationData = await httpClient.PostAsync(content);
                    preregistrationUtils.PreregistrationStringData = preregistrationData;
                    // The parsed data is read right after the reply text is stored, and its
                    // deviceName entry becomes DeviceUtils.DeviceName.
                    var preregistrationFinalData = preregistrationUtils.PreregistrationData;
                    DeviceUtils.DeviceName = preregistrationFinalData["deviceName"].ToString();
                    DeviceUtils.PreregistrationStringData = preregistrationData;
                    LoggerFactory.Logger.LogInfo("Personalization finished for " + deviceId + ", deviceName: " + DeviceUtils.DeviceName);
                }
            }
            catch (Exception e)
            {
                // The exception is swallowed, so the awaited task completes normally, and callers
                // must check the state of the utils object to detect a failure.
                preregistrationUtils.PreregistrationStringData = null;
                Misc.ToastHelper.DisplayTextToastWithHeaderAndBody(AppResources.Localized.Strings.ErrorTitle_Huston, AppResources.Localized.Strings.ErrorMessage_SomethingIsUp);
                Misc.LoggerFactory.Logger.LogError(e.Message);
            }
        }

    }
}

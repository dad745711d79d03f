/*
 * Handles personalization-manager device actions: each one first announces DRM initialization for
 * the book stored under the FirstTappedBook setting. If the payload carries an action, the handler
 * runs offline personalization; otherwise it passes the action to a node-and-link processor.
 * Offline personalization uses the payload's URI and token to fetch a token from the cloud, reads
 * offline_personality_data from the JSON reply, applies the device proxy and calls the native
 * personalization routine, retrying on nonzero results. A failure is logged, raises a
 * DrmInitializationFailed notification and becomes a Failed handling result.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Evvezo.ContentDelivery.Registration;
using Misc;
using Newtonsoft.Json;

namespace Evvezo.ContentDelivery.ToDo.Handlers
{
    class PersoManagerActionHandler : ActionHandler
    {
        /// <summary>
        /// Number of extra attempts after the first native call, so the native routine runs at most
        /// four times.
        /// </summary>
        private const int PersoRetry = 3;

        public PersoManagerActionHandler()
        {
            AcceptedServices.Add(DeviceAction.ServiceTypeEnum.PERSONALIZATION_MANAGER);
        }

        private NodeAndLinkActionProcessor nodeAndLinkProcessor = new NodeAndLinkActionProcessor();
        private PreregistrationUtils _preregistrationUtils = new PreregistrationUtils();
        /// <summary>
        /// This field and the token below are overwritten from each payload before use, so they
        /// hold only the latest call's values.
        /// </summary>
        private string _persoUri;
        private string _persoToken;
        private readonly Newtonsoft.Json.JsonSerializer _jsonSerializer = new Newtonsoft.Json.JsonSerializer();

        protected override async Task<DeviceActionHandlingResult> HandleInternal(DeviceAction action)
        {
            var result = false;
            string payloadAction = action.Payload.action;

            var drmString = ((object)CommonSettings.Instance.GetAppDataSettingsValue("FirstTappedBook")).ToString();
            ToDoManager.OnBookUpdatedEvent(new BookNotificationArgs(drmString, NotificationType.DrmInitialization));
            
            // A non-empty payload action selects offline DRM personalization, while an empty or
            // null one falls back to node-and-link processing.
            if (!string.IsNullOrEmpty(payloadAction))
            {
                result = await HandleDRM(action);
            }
            else
            {
                result = nodeAndLinkProcessor.Process(action);
            }

            return result ? DeviceActionHandlingResult.Succeeded : DeviceActionHandlingResult.Failed;
        }

        private async Task<bool> HandleDRM(DeviceAction action)
        {
            var result = await DoOfflinePersonalization(action.Payload);

            if (result)
            {
                LoggerFactory.Logger.LogInfo("Offline personalization was successful");
            }
            else
            {
                LoggerFactory.Logger.LogError("Offline personalization failed");

                // The setting is read again here rather than passed in, so the failure notice
                // carries the setting's value at failure time.
                var drmString = ((object)CommonSettings.Instance.GetAppDataSettingsValue("FirstTappedBook")).ToString();
                ToDoManager.OnBookUpdatedEvent(new BookNotificationArgs(drmString, NotificationType.DrmInitializationFailed));
            }

            return result;
        }

        /// <summary>
        /// Returns the parsed JSON object, or null after logging when the text cannot be parsed, so
        /// callers must cope with null.
        /// </summary>
        private object GetDeserializedPayload(string payloadJson)
        {
            object drm = null;
            try
            {
                drm = _jsonSerializer.Deserialize(new JsonTextReader(new StringReader(payloadJson)));
            }
            catch (Exception e)
            {
                LoggerFactory.Logger.LogError("Error while deserializing drm JSON:" + e);
            }

            return drm;
        }

        private async Task<bool> DoOfflinePersonalization(dynamic payload)
        {
            try
            {
                // A payload without these fields makes the access throw, and the catch below turns
                // that into a false result.
                _persoToken = payload.persoToken.Value;
                _persoUri = payload.persoUri.Value;

                var client = new PersoClient(_preregistrationUtils);
                var offlineTokenResult = await client.GetOfflinePersonality(_persoUri, _persoToken);
                if (offlineTokenResult == null)
                {
                    LoggerFactory.Logger.LogError("Error while doing offline personalization - no offline token received from the cloud");
                    return false;
                }

                // If parsing failed, this is null and the dynamic member access on the next line
                // throws, which also ends in the catch and returns false.
                dynamic payloadDeserialized = GetDeserializedPayload(offlineTokenResult);
                string offlineToken = payloadDeserialized.offline_personality_data;

                var dbLocation = DeviceUtils.SushiDbLocation;

                var deviceId = DeviceUtils.DeviceName;

                var httpProxyUri = DeviceUtils.HttpProxyUri;
                // With no proxy configured, the native client is given an empty host and port 0
                // instead of a real host and port.
                if (httpProxyUri == null)
                {
                    NativeReader.EvvezoSushiClient.SetProxy("", 0);
                }
                else
                {
                    NativeReader.EvvezoSushiClient.SetProxy(httpProxyUri.Host, httpProxyUri.Port);
                }

                // The post-increment in the loop condition compares the old count with PersoRetry:
                // failures at counts 0, 1 and 2 retry, and a failure at count 3 ends the loop
                // after four calls.
                var retryCount = 0;
                int persoResult;
                do
                {
                    persoResult = NativeReader.EvvezoSushiClient.PerformPersonalization(
                        dbLocation,
                        deviceId,
                        offlineToken);

                    LoggerFactory.Logger.LogInfo("PerformPersonalization returned " + persoResult);


                    // The one-minute wait also follows the last failed attempt, so a complete
                    // failure takes about four minutes before returning.
                    if (persoResult != 0)
                    {
                        await Task.Delay(TimeSpan.FromMinutes(1));
                    }

                } while (persoResult != 0 && retryCount++ < PersoRetry);

                // The native routine reports success with zero; any other code after the final
                // retry yields false.
                return (persoResult == 0);
            }
            catch (Exception e)
            {
                LoggerFactory.Logger.LogError("Error while offline personalization drm JSON:" + e);
            }

            return false;
        }
    }
}

/*
 * Runs a background loop that keeps device actions in sync with a cloud to-do service. Each cycle
 * uploads the actions persisted locally, fetches the actions pending for this device and passes
 * each one to an ActionDeviceProcessor, then sleeps for 3 or 30 seconds. Start and Stop coordinate
 * with the loop through a cancellation source and a TaskCompletionSource, which the loop completes
 * when it exits. A second token source lets callers such as TapToDownloadBook cut the sleep short.
 * Action lists arrive as XML, while ids in upload responses and file-upload results are read as
 * JSON.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using Evvezo.ContentDelivery.Registration;
using Evvezo.ContentDelivery.Download;
using Misc;
using System.Text;
using AppResources;
using System;
using DataViewModel;
using Misc.Windows7;
using Newtonsoft.Json;

namespace Evvezo.ContentDelivery.ToDo
{
    public class ToDoManager
    {
        /// <summary>
        /// Static, so it is shared by every instance. It counts SendFileToCloud failures that have
        /// been logged: after 5 logged failures, further errors go unlogged until a successful
        /// parse resets it to 0.
        /// </summary>
        private static int _maxErrorsToLogForSendFileToCloud = 0;
        public delegate void BookUpdated(BookNotificationArgs args);

        /// <summary>
        /// Starts with a no-op handler, so the event is non-null even when nothing has subscribed.
        /// </summary>
        public static event BookUpdated BookUpdatedEvent = args => { };
        /// <summary>
        /// Subscribers run first and synchronously. The extended state for the product is stored
        /// afterwards, even when nobody listens, but an exception thrown by a subscriber skips it.
        /// </summary>
        public static void OnBookUpdatedEvent(BookNotificationArgs args)
        {
            if (BookUpdatedEvent != null)
            {
                BookUpdatedEvent(args);
            }

            Misc.DeviceUtils.SetBookExtendedState(args.ProductId, args.NotificationType.ToString(), true);
        }

        public static event EventHandler ResetDeviceRequested = (sender, args) => { };
        public static void OnResetDeviceRequested()
        {
            if (ResetDeviceRequested != null)
            {
                // Raised with a null sender, because the event is static.
                ResetDeviceRequested(null, EventArgs.Empty);
            }
        }

        private readonly PreregistrationUtils _preregistrationUtils;
        private readonly ActionDeviceProcessor _actionDeviceProcessor;
        /// <summary>
        /// Counts consecutive cycles that were offline or returned no actions. Once it passes 5,
        /// OnTick sleeps 30 seconds instead of 3.
        /// </summary>
        private int _retryTimes;
        /// <summary>
        /// Set by the first Start and never cleared. It decides whether Stop cancels a running loop
        /// or just completes _stopManager itself.
        /// </summary>
        private bool _started;
        /// <summary>
        /// Only interrupts the sleep between cycles, not the loop. Once OnTick finds it cancelled,
        /// OnTick replaces it.
        /// </summary>
        private CancellationTokenSource _tokenSource = new CancellationTokenSource();
        /// <summary>
        /// Completed by the loop when it exits; Stop hands its task to callers.
        /// </summary>
        private TaskCompletionSource<bool> _stopManager = new TaskCompletionSource<bool>();
        /// <summary>
        /// Cancelling this asks the current loop to exit at its next check.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        private static string ACCEPT_HEADER = "*/*; charset=UTF-8";

        public ToDoManager(PreregistrationUtils preregistrationUtils, Func<string, Task> bookCleanupTask)
        {
            _preregistrationUtils = preregistrationUtils;
            _actionDeviceProcessor = new ActionDeviceProcessor(this);
            // The delegate goes into a static property, so the most recently constructed manager
            // decides the cleanup used by all callers.
            CleanupBookIfOpenOrCached = bookCleanupTask;
        }

        public static Func<string, Task> CleanupBookIfOpenOrCached { get; private set; }

        public void Start()
        {
            // A new loop is started only when none has run yet or the previous one has stopped or
            // been asked to stop; a loop asked to stop exits on its own token, so two loops never
            // poll together.
            if (!_started || _stopManager.Task.IsCompleted || _cancellationTokenSource.IsCancellationRequested)
            {
                // The loop keeps local copies of this pair, so a later Start that replaces the
                // fields cannot make an older loop complete or watch the wrong objects.
                var stopManager = _stopManager = new TaskCompletionSource<bool>();
                var cancellationTokenSource = _cancellationTokenSource = new CancellationTokenSource();
                Task.Run(async () =>
                {
                    // The first cycle runs one second after Start. A Stop during that second
                    // completes the stop task without any polling.
                    await Task.Delay(TimeSpan.FromSeconds(1));

                    if (cancellationTokenSource.IsCancellationRequested)
                    {
                        stopManager.TrySetResult(true);
                        return;
                    }

                    await OnTick();
                });
            }
            _started = true;
        }

        public Task Stop()
        {
            // if we're not started, there is no need to await the task.  
            if (_started)
            {
                // Cancelling both sources lets a loop asleep for up to 30 seconds wake at once and
                // exit. The task returned below completes only when the loop reaches one of its
                // cancellation checks.
                _cancellationTokenSource.Cancel();
                _tokenSource.Cancel();
                DownloadManager.Instance.CancelAllDownloadTasks();
            }
            else
            {
                // When the manager never started, no loop exists to complete the task, so it is
                // completed here.
                _stopManager.SetResult(true);
            }

            return _stopManager.Task;
        }

        /// <summary>
        /// One polling cycle: upload queued local actions, fetch pending device actions and run
        /// them, then wait and run again. It loops back to its start, so it only ends when it sees
        /// the _cancellationTokenSource it started with cancelled, and then it completes the
        /// _stopManager it started with so Stop's returned task finishes.
        /// </summary>
        private async Task OnTick()
        {
            var cancellationTokenSource = _cancellationTokenSource;
            var stopManager = _stopManager;
        // Each cycle jumps back to this label instead of recursing, so a long-running loop does
        // not build up a chain of awaits.
        nextCycle:

            var actions = new List<DeviceAction>();
            // The interval is reset to 3 at the top of every cycle. For example, with no actions
            // five times running the interval stays 3; on the sixth, _retryTimes becomes 6 and
            // that sleep is 30 seconds, until a non-empty response resets the count.
            int tryInterval = 3;

            try
            {
                if (cancellationTokenSource.Token.IsCancellationRequested)
                {
                    if (!stopManager.Task.IsCompleted)
                    {
                        stopManager.SetResult(true);
                    }
                    return;
                }
                if (Misc.NetworkConnectionHelper.Instance.InternetConnectionIsOn)
                {
                    await SendActionsToCloud();

                    if (cancellationTokenSource.Token.IsCancellationRequested)
                    {
                        stopManager.SetResult(true);
                        return;
                    }

                    // A null result means there was no session or the request or parse failed. It
                    // counts the same as an empty list toward the slower interval.
                    actions = await RequestAllActions();

                    if (actions == null || !actions.Any())
                    {
                        _retryTimes++;
                        if (_retryTimes > 5)
                            tryInterval = 30;
                    }
                    else
                    {
                        _retryTimes = 0;


                        tryInterval = 3;
                        foreach (var action in actions)
                        {
                            if (cancellationTokenSource.Token.IsCancellationRequested)
                            {
                                stopManager.SetResult(true);
                                return;
                            }

                            // If the connection drops partway through the list, the remaining
                            // actions are skipped for this cycle rather than queued.
                            if (Misc.NetworkConnectionHelper.Instance.InternetConnectionIsOn)
                            {
                                await _actionDeviceProcessor.Handle(action);
                            }
                        }
                    }
                }
                else
                {
                    _retryTimes++;
                    if (_retryTimes > 5)
                        tryInterval = 30;
                }
            }
            catch (Exception e)
            {
                // Errors are logged and the loop goes on to its sleep, so a single failing cycle
                // does not end polling.
                LoggerFactory.Logger.LogError(e);
            }

            // If the wake-up source was cancelled during this cycle, the sleep is skipped and the
            // next cycle starts immediately with a fresh source. A cancel that arrives during the
            // sleep ends the sleep early and leaves the source cancelled, which gives two
            // back-to-back cycles.
            if (_tokenSource.IsCancellationRequested)
            {
                _tokenSource = new CancellationTokenSource();
            }
            else
            {
                try
                {
                    await Task.Delay(TimeSpan.FromSeconds((double)tryInterval), _tokenSource.Token);
                }
                catch (TaskCanceledException)
                {
                }
            }

            goto nextCycle;
        }

        /// <summary>
        /// Sends each persisted action in order. It marks the action PENDING, posts it, then polls
        /// for acknowledgements and reports the PROCESSED state back. The first action that fails
        /// to send is marked FAILED and stops the batch, so later actions wait for the next cycle.
        /// </summary>
        private async Task SendActionsToCloud()
        {
            try
            {
                if (_cancellationTokenSource.Token.IsCancellationRequested)
                    return;
                var persistenceManager = new DeviceActionRepository();
                var persistedActions = persistenceManager.GetPersistedActions(DeviceUtils.DeviceId);

                foreach (var action in persistedActions)
                {
                    try
                    {
                        if (_cancellationTokenSource.Token.IsCancellationRequested)
                            break;
                        action.Status = Enumerations.StatusEnum.PENDING;
                        persistenceManager.UpdateDeviceActionStatus(action, 0);
                        var success = await PutActionToCloud(action);
                        if (success)
                        {
                            persistenceManager.UpdateDeviceActionStatus(action, 1);
                        }
                        else
                        {
                            action.Status = Enumerations.StatusEnum.FAILED;
                            persistenceManager.UpdateDeviceActionStatus(action, 0);
                            break;
                        }

                        int retries = 0;
                        // Up to 4 requests are made, with 3-second pauses between them, so there
                        // are at most 9 seconds of waiting per action before it is treated as
                        // unanswered.
                        List<DeviceAction> deviceActions = await RequestAllActions("&actionType=2");
                        while ((deviceActions == null || !deviceActions.Any()) && retries < 3)
                        {
                            retries++;
                            await Task.Delay(TimeSpan.FromSeconds(3));
                            deviceActions = await RequestAllActions("&actionType=2");
                        }
                        // The match is by Id. For download actions, that Id may just have been
                        // replaced from the POST response by AugmentInputActionWithResponse.
                        var deviceAction = deviceActions?.FirstOrDefault(x => x.Id == action.Id);
                        if (deviceAction != null)
                        {
                            action.Status = Enumerations.StatusEnum.PROCESSED;
                            // The status is now PROCESSED, so PutActionToCloud sends this update
                            // with PUT rather than POST.
                            var isUpdated = await PutActionToCloud(action);

                            if (isUpdated)
                            {
                                persistenceManager.UpdateDeviceActionStatus(action, 1);
                            }
                            if (deviceAction.Status == Enumerations.StatusEnum.ERROR)
                            {
								var bookName = (string)action.Payload.productId;
                                // Only a tap rejected with error code 412 becomes a no-licences
                                // notification; every other error is just logged.
                                if (action.Payload.operation == "tap" && string.Equals("412", deviceAction.ErrorCode))
                                {
                                    OnBookUpdatedEvent(new BookNotificationArgs(bookName, NotificationType.NoMoreLincencesAvailable));
                                }
                                else
                                {
                                    LoggerFactory.Logger.LogError("Received a FAILED response for this action: " + action.ToAckXml() + ", response=" + deviceAction.ToAckXml());
                                }
                            }
                            else if (action.Payload.operation == "tap" &&
                                     string.IsNullOrEmpty(CommonSettings.Instance.GetAppDataSettingsValue("FirstTappedBook").ToString()))
                            {
                                CommonSettings.Instance.SetAppDataSettingsValue("FirstTappedBook", (string)action.Payload.productId);
                            }
                        }
                        else
                        {
							LoggerFactory.Logger.LogError("Failed to receive a response from TODO manager after sending the following action: " + action.ToAckXml());
                        }
                    }
                    catch (Exception innerException)
                    {
                        LoggerFactory.Logger.LogError(innerException);
                    }
                }
            }
            catch (Exception e)
            {
                LoggerFactory.Logger.LogError(e.Message);
            }
        }

        /// <summary>
        /// Returns null when there is no session or on any network or XML error. Otherwise it
        /// returns a list, which may be empty. The actionType text is appended raw to the URL as
        /// extra query parameters; the default null appends nothing.
        /// </summary>
        private async Task<List<DeviceAction>> RequestAllActions(string actionType = null)
        {
            string baseUrl;
            if (_preregistrationUtils.SessionOAthResult == null)
            {
                return null;
            }
            // The session token is formatted into the URL itself, so a request cannot be built
            // until a session exists.
            baseUrl = string.Format(AppResourceManager.TODO_MANAGER_BASE_TEMPLATE, AppResourceManager.Instance.ToDoBaseURL, string.Format(AppResourceManager.GET_ACTIONS_ENDPOINT, DeviceUtils.DeviceId), _preregistrationUtils.SessionOAthResult.Token);
            try
            {
                using (var httpClient = EvvezoHttpClientFactory.GetHttpClientForUrl(baseUrl + actionType))
                {
                    var responseString = await httpClient.GetAsync();
                    var deviceActions = DeserializeActions(responseString, _preregistrationUtils);
                    // The raw response is logged only when it holds actions, which keeps empty
                    // polls out of the debug log.
                    if (deviceActions.Count > 0)
                    {
                        var msg = "Getting device actions, response =" + responseString;
                        LoggerFactory.Logger.LogDebug(msg);
                    }
                    return deviceActions;
                }
            }
            catch (Exception e)
            {
                LoggerFactory.Logger.LogError(e);
            }
            return null;
        }

        /// <summary>
        /// Returns true as soon as any response string arrives, whatever it contains. It returns
        /// false when there is no session, when the action formats to empty XML, or when an
        /// exception is thrown. FAILED and PENDING actions are sent with POST; every other status
        /// uses PUT.
        /// </summary>
        public async Task<bool> PutActionToCloud(DeviceAction action)
        {
            string baseUrl;
            if (_preregistrationUtils.SessionOAthResult == null)
            {
                return false;
            }
            baseUrl = string.Format(AppResourceManager.TODO_MANAGER_BASE_TEMPLATE, AppResourceManager.Instance.ToDoBaseURL, string.Format(AppResourceManager.GET_ACTIONS_ENDPOINT, DeviceUtils.DeviceId), this._preregistrationUtils.SessionOAthResult.Token);
            try
            {
                var formattedXml = action.ToAckXml();
                var requestParams = string.Format(AppResourceManager.ACTION_ACK_TEMPLATE, formattedXml);
                var contentRequest = new StringContent(requestParams, Encoding.UTF8, "application/xml");
                using (var httpClient = EvvezoHttpClientFactory.GetHttpClientForUrl(baseUrl))
                {
                    if (string.IsNullOrEmpty(formattedXml))
                    {
                        const string formatErrorMsg = "Unable to format action XML/Json. The action will not be sent to the server";

                        LoggerFactory.Logger.LogDebug(formatErrorMsg);
                        return false;
                    }

                    httpClient.AddHeader("Accept", ACCEPT_HEADER);

                    string responseString = string.Empty;
                    if(action.Status == Enumerations.StatusEnum.FAILED || action.Status == Enumerations.StatusEnum.PENDING)
                    {
                        responseString = await httpClient.PostAsync(contentRequest);
                    }
                    else
                    {
                        responseString = await httpClient.PutAsync(contentRequest);
                    }
                    // This may overwrite action.Id, which the acknowledgement lookup in
                    // SendActionsToCloud depends on.
                    AugmentInputActionWithResponse(action, responseString);

                    var msg = "Action sent to cloud, response =" + responseString;

                    LoggerFactory.Logger.LogDebug(msg);
                    return true;
                }
            }
            catch (Exception e)
            {
                LoggerFactory.Logger.LogError(e);
            }
            return false;
        }

        private void AugmentInputActionWithResponse(DeviceAction action, string content)
        {
            try
            {
                // Only cloud-download actions take an id from the response, and a literal "null"
                // body is skipped. A parse error is logged and leaves the Id unchanged.
                if (action.ServiceType == DeviceAction.ServiceTypeEnum.CLOUD_CONTENT_DOWNLOAD && !string.Equals(content, "null"))
                {
                    var payload = GetPayload(content);

                    if (payload.deviceAction != null && payload.deviceAction.id != null)
                    {
                        action.Id = payload.deviceAction.id;
                    }
                }
            }
            catch (Exception e)
            {
                LoggerFactory.Logger.LogError("Error while augmenting input action with response:" + e);
            }
        }

        public static dynamic GetPayload(string content)
        {
            var serializer = new JsonSerializer();
            // Returns untyped JSON that callers navigate dynamically. A missing property reads as
            // null rather than throwing, which the id check above relies on.
            dynamic payload = serializer.Deserialize(new JsonTextReader(new StringReader(content)));

            return payload;
        }

        private List<DeviceAction> DeserializeActions(string responseString, PreregistrationUtils preregistrationUtils)
        {
            // DTDs are ignored and no resolver is set, so parsing never fetches external entities.
            // Malformed XML throws here, and RequestAllActions catches it.
            var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null, IgnoreWhitespace = true };
            XDocument doc;
            using (var reader = XmlReader.Create(new StringReader(responseString), settings))
            {
                doc = XDocument.Load(reader);
            }

            // Matches deviceAction elements at any depth. Each one is bound to this device's id.
            var actions = doc.Descendants("deviceAction");
            return actions.Select(action => new DeviceAction(action, DeviceUtils.DeviceId)).ToList();
        }

        /// <summary>
        /// Only persists the tap locally; the upload happens in the loop. Cancelling _tokenSource
        /// wakes a sleeping loop so the tap goes out at the start of the next cycle instead of
        /// after up to 30 seconds.
        /// </summary>
        public async Task<bool> TapToDownloadBook(BookModel book)
        {
            var deviceActionFactory = new DeviceActionFactory(new PreregistrationUtils());
            var deviceAction = deviceActionFactory.BuildTapToDownloadAction(book.ProductId);

            var persistenceManager = new DeviceActionRepository();
            var isUpdated = persistenceManager.PersistAction(deviceAction);
            if (isUpdated)
            {
                _tokenSource.Cancel();
            }

            return isUpdated;
        }

        /// <summary>
        /// Persists the action without waking the loop, so it is sent at the next regular cycle.
        /// </summary>
        public static bool InvalidateReturn(string productId, int pageNo)
        {
            var deviceActionFactory = new DeviceActionFactory(new PreregistrationUtils());
            var deviceAction = deviceActionFactory.BuildInvalidateReturnAction(productId, pageNo);

            var persistenceManager = new DeviceActionRepository();
            var isUpdated = persistenceManager.PersistAction(deviceAction);

            return isUpdated;
        }

        /// <summary>
        /// Returns false when offline, on any exception, or when the JSON "response" field is not
        /// "OK". A missing "response" key throws and counts as a failure. The work runs on the
        /// thread pool.
        /// </summary>
        public static async Task<bool> SendFileToCloud(string url, string filename, StreamContent streamContent, string deviceSerial, string username, string password)
        {
            try
            {
                bool success = await Task.Run(async () =>
                {
                    if (!NetworkConnectionHelper.Instance.InternetConnectionIsOn)
                        return false;

                    try
                    {
                        // The device serial and file name are URL-encoded before going into the
                        // query string.
                        var uploadUrl = url + "?device=" + System.Net.WebUtility.UrlEncode(deviceSerial) + "&file=" +
                                        System.Net.WebUtility.UrlEncode(filename);

                        using (var httpClient = EvvezoHttpClientFactory.GetHttpClientForUrl(uploadUrl, username, password))
                        {
                            var uploadTask = await httpClient.PutAsync(streamContent);
                            var result = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(uploadTask);
                            // The reset happens once the response parses, even if it then reports
                            // a failure.
                            ToDoManager._maxErrorsToLogForSendFileToCloud = 0; //Success so no need to throttle error logging

                            return (result["response"].ToString() == "OK");
                        }
                    }
                    catch (Exception e)
                    {
                        if (ToDoManager._maxErrorsToLogForSendFileToCloud < 5)
                        {
                            LoggerFactory.Logger.LogError("Failed uploading " + filename + " - " + e);
                            ToDoManager._maxErrorsToLogForSendFileToCloud++;
                        }
                    }
                    return false;
                });

                return success;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public async Task<bool> PauseBookDownload(BookModel book)
        {
            // Pausing and resuming are delegated to DownloadManager, keyed by the book's product
            // id.
            return await DownloadManager.Instance.PauseDownloadTicket(book.ProductId);
        }

        public async Task ResumeBookDownload(BookModel book)
        {
            await DownloadManager.Instance.ResumeDownloadTicket(book.ProductId);
        }

        public static async Task SendCopyOperationToCloud(string productId, int copyCount)
        {
            DeviceActionFactory deviceActionFactory = new DeviceActionFactory(new PreregistrationUtils());
            var deviceAction = deviceActionFactory.BuildCopyEventAction(productId, copyCount);

            // Persisting runs on the thread pool. Like InvalidateReturn, it does not wake the
            // loop.
            await Task.Run(() => new DeviceActionRepository().PersistAction(deviceAction));
        }

        public static event Action<string> AutoSignInRequested = args => { };

        /// <summary>
        /// Raised synchronously with the JSON payload text, which is passed to subscribers
        /// unparsed.
        /// </summary>
        public static void OnAutoSignInRequested(string payloadJson)
        {
            if (AutoSignInRequested != null)
            {
                AutoSignInRequested(payloadJson);
            }
        }

        public static event Action<string, string> FeatureSetReceived = (payloadJson, featuresKey) => { };

        /// <summary>
        /// Both values are passed through to subscribers as given.
        /// </summary>
        public static void OnFeatureSetReceived(string payloadJson, string featuresKey)
        {
            if (FeatureSetReceived != null)
            {
                FeatureSetReceived(payloadJson, featuresKey);
            }
        }
    }
}

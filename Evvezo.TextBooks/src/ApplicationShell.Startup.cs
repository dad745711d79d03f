/*
 * Startup helpers for the application shell: logging, device registration with remote version and
 * feature checks, the to-do manager that reacts to server notifications, CEF, out-of-box books and
 * seeding of local content. InitLog and InitAnalyticsLog start the log consumers and hook log
 * rotation to a log backup that runs one at a time. PerformDeviceRegistration creates the
 * RegistrationManager. Its completion handlers fetch the remote app version and feature flags,
 * force an update when the server version is higher, and start user-content initialization after
 * sign-in. InitializeToDoManager needs RegistrationManager to exist; it wires book, reset, auto
 * sign-in and feature-set events and replays any stored feature set. Book notifications are
 * handled on the main window's dispatcher, which writes book status to the view model and both
 * stores and queues missing-licence titles for the other partial's message loop.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime;
using System.Text;
using System.Threading;
using System.Threading.Tasks.Dataflow;
using System.Windows.Threading;
using AppResources.Localized;
using CefSharp;
using DataViewModel;
using Evvezo.ContentDelivery;
using Evvezo.ContentDelivery.Model;
using Evvezo.ContentDelivery.Registration;
using Evvezo.ContentDelivery.Sync;
using Evvezo.ContentDelivery.ToDo;
using Evvezo.DataAccess;
using BackUpAndRestore;
using Evvezo.TextBooks.Helpers;
using Misc;
using Evvezo.TextBooks.Update;
using Evvezo.Analytics;
using Evvezo.ContentDelivery.Ootbe;
using Evvezo.ContentDelivery.Processing;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Environment = System.Environment;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.Threading.Tasks;
using System.Windows;
using LoggerFactory = Misc.LoggerFactory;

namespace Evvezo.TextBooks
{
    using UIDelegates;
    using Common;

    /// <summary>
    /// Interaction logic for ApplicationShell.xaml
    /// </summary>
    partial class ApplicationShell : Application, ISingleInstanceApp, ICommonApplication
    {
        #region Initialization

        #region App

        /// <summary>
        /// Returns the current Windows account's first matching built-in role as a string, checking
        /// Administrator, then Guest, then User. An account in both Administrators and Users
        /// therefore reports "Administrator". With no identity, or none of the three roles, it
        /// returns "UnknownType". RunElevatedIfGuest compares this result against "Guest".
        /// </summary>
        public static string GetUserType()
        {
            var userType = "UnknownType";

            var currentUser = WindowsIdentity.GetCurrent();
            if (currentUser != null)
            {
                var principal = new WindowsPrincipal(currentUser);

                if (principal.IsInRole(WindowsBuiltInRole.Administrator))
                {
                    userType = "Administrator";
                }
                else if (principal.IsInRole(WindowsBuiltInRole.Guest))
                {
                    userType = "Guest";
                }
                else if (principal.IsInRole(WindowsBuiltInRole.User))
                {
                    userType = "User";
                }
            }

            return userType;
        }

        /// <summary>
        /// Starts the main log consumer, subscribes log rotation to the backup handler and writes
        /// the system-info banner. It runs at startup and again on resume, after
        /// StopServicesOnSuspending has removed the rotation handler, so the subscription is not
        /// doubled. Failures go to Trace, not to the logger being started.
        /// </summary>
        private async Task InitLog()
        {
            try
            {
                var commonSettings = CommonSettings.Instance;
                await LoggerFactory.StartConsumer(); 
                LoggerFactory.OnLogsRotated += Logger_OnLogsRotated;
                LogSystemInfo();  
            }
            catch (Exception err)
            {
                Trace.WriteLine(err.StackTrace);
            }
        }

        /// <summary>
        /// Same pattern for the analytics logger. Its rotation triggers the same log backup
        /// handler, which is shared with the main logger.
        /// </summary>
        private async Task InitAnalyticsLog()
        {
            try
            {
                await AnalyticsLoggerFactory.StartConsumer(); 
                AnalyticsLoggerFactory.OnLogsRotated += Logger_OnLogsRotated;
            }
            catch (Exception err)
            {
                Trace.WriteLine(err.StackTrace);
            }
        }

        /// <summary>
        /// Logs one multi-line info entry with the start time, user, role, machine, OS, runtime,
        /// processor architecture and entry assembly version. Because InitLog also runs on resume,
        /// each startup and each resume is marked by this banner in the log.
        /// </summary>
        private static void LogSystemInfo()
        {
            var systemInfo = new StringBuilder();
            systemInfo.AppendLine("======================================================");
            systemInfo.AppendLine("Start Time: " + DateTime.Now);
            systemInfo.AppendLine("Windows userName: " + Environment.UserName);
            systemInfo.AppendLine("UserType: " + GetUserType());
            systemInfo.AppendLine("MachineName: " + Environment.MachineName);
            systemInfo.AppendLine("WindowsVersion: " + Environment.OSVersion);
            systemInfo.AppendLine(".NET Version: " + Environment.Version);
            systemInfo.AppendLine("ProcessorArchitecture: " + Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE"));
            var assembly = Assembly.GetEntryAssembly();
            var appName = assembly.GetName();
            var version = appName.Version;
            systemInfo.AppendLine("Application Version: " + version.ToString());
            systemInfo.AppendLine("======================================================");
            LoggerFactory.Logger.LogInfo(systemInfo.ToString());
        }

        /// <summary>
        /// Guard for Logger_OnLogsRotated: 0 means no log backup is running and 1 means one is in
        /// flight.
        /// </summary>
        private long _numberOfBackups;
        private void Logger_OnLogsRotated()
        {
            // Atomically changes 0 to 1; if the value was already 1, this call returns without
            // starting a second backup. Example: both loggers rotate together, the first gets 0
            // back and starts the backup, the second sees 1 and skips.
            if (Interlocked.CompareExchange(ref _numberOfBackups, 1, 0) != 0)
            {
                return;
            }

            Task.Run(async () =>
            {
                // The backup runs on the thread pool so the logger raising the event is not
                // blocked. The counter goes back to 0 only after the "logs" strategy finishes.
                await BackupTask.Instance.GetStrategy("logs").Backup();
                Interlocked.Decrement(ref _numberOfBackups);
            });
        }

        /// <summary>
        /// Brings the running window forward, then passes the arguments to the same PDF import path
        /// used for the startup command line.
        /// </summary>
        public bool SignalExternalCommandLineArgs(IList<string> args)
        {
            // Bring window to foreground
            mainWindow.ShowAndFocus();
            RaiseImportUserPdf(args);
            return true;
        }

        /// <summary>
        /// Starts as the default set built in Application_Startup. It is replaced when the remote
        /// version JSON lists features and extended by feature-set notifications; FeaturesUpdated
        /// is raised on the dispatcher after each change.
        /// </summary>
        public IFeaturesContainer FeaturesContainer { get; private set; }
        public event Action FeaturesUpdated = delegate { };
        public bool IsDatabaseLoaded {get; private set; }

        public event ImportUserPdfHandler ImportUserPdf = delegate { };

        public MainWindow MainWindow
        {
            get { return mainWindow; }
        }

        /// <summary>
        /// Wraps a single path so it goes through the same PDF filter and sign-in check as
        /// command-line arguments.
        /// </summary>
        public void RaiseImportUserPdf(string filePath)
        {
            var pdfFiles = new string[] { filePath };
            RaiseImportUserPdf(pdfFiles);
        }

        void RaiseImportUserPdf(IEnumerable<string> cmdLineArgs)
        {
            // Only the first argument that PdfUtils accepts as a PDF is used; the rest are
            // ignored, and when none qualifies nothing happens.
            var selectedFile = cmdLineArgs.Where(PdfUtils.CheckIfFileIsPdf).FirstOrDefault();

            if (selectedFile != null)
            {
                // Importing requires a signed-in user. Otherwise an OK-only message is shown and
                // ImportUserPdf is not raised.
                if (RegistrationManager.IsSignedIn == false)
                {
                    var title = AppResources.Localized.Strings.ImportPdfImportMessageTitle;
                    var content = AppResources.Localized.Strings.ImportPdfImportFailedMessageBody;

                    mainWindow.DisplayConfirmation(title, content, AppResources.Localized.Strings.ConfirmationPopup_OK,
                        () => { });
                    return;
                }
                    
                ImportUserPdf(selectedFile);
            }
        }

        /// <summary>
        /// Run time bindable RegistrationManager
        /// </summary>
        public RegistrationManager RegistrationManager { get; private set; }

        /// <summary>
        /// Run time bindable ToDoManager
        /// </summary>
        public ToDoManager ToDoManager { get; private set; }

        public bool InternetConnectionAvailable
        {
            get { return NetworkConnectionHelper.Instance.InternetConnectionIsOn; }
        }

        /// <summary>
        /// Assigns a new RegistrationManager, which CompleteAppInitialization,
        /// InitializeToDoManager and StopRunningTasks use later, then starts preregistration.
        /// </summary>
        private async Task PerformDeviceRegistration()
        {
            LoggerFactory.Logger.LogInfo("Starting preregistration.");
            RegistrationManager = new RegistrationManager();
            RegistrationManager.DeviceRegistrationCompleted -= OnDeviceRegistrationCompleted;
            RegistrationManager.DeviceRegistrationCompleted += OnDeviceRegistrationCompleted;
            RegistrationManager.SignInCompleted -= RegistrationManagerSignInCompleted;
            RegistrationManager.SignInCompleted += RegistrationManagerSignInCompleted;
            await RegistrationManager.StartPreregistration();
        }


        /// <summary>
        /// After a successful sign-in, starts user-content initialization through a new SyncClient
        /// on the thread pool, so the event handler returns at once. A failed sign-in does nothing.
        /// </summary>
        private void RegistrationManagerSignInCompleted(object sender, OperationCompletedArgs args)
        {
            if (!args.Result)
            {
                return;
            }

            if (args.Result)
            {
                Task.Run(() =>
                             {
                                 var syncClient = new SyncClient();
                                 syncClient.TriggerUgcInitialization();
                             }
                    );
            }
        }

        /// <summary>
        /// On successful device registration, fetches the remote app-version JSON and applies it:
        /// its feature flags replace FeaturesContainer, and a higher remote version forces an
        /// update. A failed registration or an empty response changes nothing, and parse errors are
        /// logged.
        /// </summary>
        private async void OnDeviceRegistrationCompleted(object sender, OperationCompletedArgs args)
        {
            if (!args.Result)
            {
                return;
            }

            var registrationManager = sender as RegistrationManager;
            var appVersionJSON = await registrationManager.FetchRemoteAppVersion();
            LoggerFactory.Logger.LogInfo("AppVersionJSON = " + appVersionJSON);
            if (!string.IsNullOrEmpty(appVersionJSON))
            {
                try
                {
                  //Determine the app version
                    var jObject = JsonConvert.DeserializeObject<JContainer>(appVersionJSON);
                    // Without an "appVersion" key the indexer yields null, and ToString throws
                    // into the catch below.
                    var appVersionRemote = jObject["appVersion"].ToString();
                    var upgradeURL = string.Empty;
                    if (jObject.Last != null)
                    {
                        // Takes the value of the object's last property and reads its "UpgradeURL"
                        // child, so the upgrade entry is expected to be the final property. A
                        // missing token throws and is logged by the catch.
                        upgradeURL = jObject.Last.First.SelectToken("UpgradeURL").ToString();
                    }

                    // With no upgrade URL, both the features and the version check are skipped.
                    if (string.IsNullOrEmpty(upgradeURL))
                    {
                        LoggerFactory.Logger.LogError("Could not retrieve the upgradeurl from server");
                        return;
                    }

                    // TryParse leaves 0 on failure, so a non-numeric remote version never exceeds
                    // the local one and no update is forced. Example: remote "32" and local "31"
                    // parse to 32 and 31, and the update path runs.
                    int appVersionRemoteNumber = 0, appVersionLocalNumber = 0;

                    int.TryParse(appVersionRemote, out appVersionRemoteNumber);
                    int.TryParse(AppResources.AppResourceManager.Instance.AppVersionNumber, out appVersionLocalNumber);

                    // Every property under "features" becomes a name-to-string entry for the new
                    // container.
                    var jproperties = from item in jObject["features"].OfType<JProperty>()
                        select item;
                    var featuresDict = jproperties.ToDictionary(
                        item => item.Name,
                        item => item.Value.ToString());


                    FeaturesContainer = new FeaturesContainerBuilder().Build(featuresDict);
                    
                    // Posted to the application dispatcher so that event subscribers and the
                    // confirmation dialog run on the UI thread.
                    Dispatcher.InvokeAsync(async () =>
                        {
                            FeaturesUpdated();

                            if (appVersionRemoteNumber > appVersionLocalNumber)
                            {
                                var title = AppResources.Localized.Strings.Force_Upgrade_More;
                                var info = AppResources.Localized.Strings.Force_Upgrade;

                                // The updater is started only after the awaited confirmation call
                                // completes.
                                await
                                    mainWindow.DisplayConfirmation(title, info,
                                        AppResources.Localized.Strings.ConfirmationPopup_OK,
                                        delegate { });

                                var appUpdateURLFromServer = AppResources.AppResourceManager.Instance.UpdateURL;

                                // A server URL ending in ".zip" overrides the configured update
                                // URL; any other value falls back to the configured one.
                                if (!string.IsNullOrEmpty(upgradeURL) && upgradeURL.EndsWith(".zip"))
                                {
                                    appUpdateURLFromServer = upgradeURL;
                                }
                                
                                var updater = new EvvezoUpdater();
                                updater.Update(appUpdateURLFromServer);
                            }                            
                        }
                        );
                }
                catch (Exception ex)
                {
                    LoggerFactory.Logger.LogError(ex);
                }
            }
        }

        private async Task CleanupCachedBookTask(string id)
        {
            await Dispatcher.InvokeAsync(() =>
                                         {
                                             if (!String.IsNullOrEmpty(id))
                                             {
                                                 if (id.Equals(DataViewModel.BookBroker.Instance.CurrentOpenBookId))
                                                 {
                                                     NavigationController.Instance.NavigateTo(PageType.MainPage);
                                                     DataViewModel.BookBroker.Instance.Clean();
                                                 }
                                             }
                                         }
            );
        }

        private void InitializeToDoManager()
        {
            if (ToDoManager == null)
            {
                ToDoManager = new ToDoManager(RegistrationManager.PreregistrationUtils, CleanupCachedBookTask);
                ToDoManager.BookUpdatedEvent -= ToDoManager_BookUpdatedEvent;
                ToDoManager.BookUpdatedEvent += ToDoManager_BookUpdatedEvent;
                ToDoManager.ResetDeviceRequested -= ToDoManager_ResetDeviceRequested;
                ToDoManager.ResetDeviceRequested += ToDoManager_ResetDeviceRequested;
                ToDoManager.AutoSignInRequested -= ToDoManager_AutoSignInRequested;
                ToDoManager.AutoSignInRequested += ToDoManager_AutoSignInRequested;
                ToDoManager.FeatureSetReceived -= ToDoManager_FeatureSetReceived;
                ToDoManager.FeatureSetReceived += ToDoManager_FeatureSetReceived;
            }

            //Here we'll check for any pending features to started
            var reg = new PreregistrationUtils();

            Object featureSet = null;
            if (((Dictionary<string, object>)reg.PreregistrationData).TryGetValue("featureSet", out featureSet))
            {
                // Wraps the stored value as an object under "featureSet" and feeds it through the
                // same handler as server notifications. Example: a stored value X produces the
                // text {featureSet:X}, read back with key "featureSet".
                ToDoManager.OnFeatureSetReceived(string.Format(@"{{featureSet:{0}}}", featureSet), "featureSet");
            }

            if (RegistrationManager.IsSignedIn && ToDoManager != null)
            {
                SyncManager.Instance.SyncAllBooks();
            }
        }

        /// <summary>
        /// Parses the payload and reads the entry under featuresKey, which may be a list of feature
        /// objects or a single object. The recognized flags are added to FeaturesContainer and
        /// FeaturesUpdated is queued on the dispatcher. Any parse error is logged and leaves the
        /// features unchanged.
        /// </summary>
        private void ToDoManager_FeatureSetReceived(string payloadJson, string featuresKey)
        {
            try
            {
                var payloadCollection = JsonUtils.deserializeToDictionary(payloadJson);
                var pairs = new Dictionary<string, string>();
                var featureToStatesJsonPairs = payloadCollection[featuresKey] as List<object>;
                if (featureToStatesJsonPairs != null)
                {
                    foreach (var p in featureToStatesJsonPairs)
                    {
                        var feature = p as Dictionary<string, object>;
                        pairs = GetFeaturesFromFeatureSetJson(feature);
                    }
                }
                else
                {
                    if (payloadCollection[featuresKey] is Dictionary<string, object>)
                    {
                        var feature = payloadCollection[featuresKey] as Dictionary<string, object>;
                        pairs = GetFeaturesFromFeatureSetJson(feature);
                    }
                }

                FeaturesContainer.Add(pairs);
                Dispatcher.BeginInvoke(FeaturesUpdated);
            }
            catch (Exception ex)
            {
                LoggerFactory.Logger.LogError("Error while parsing feature set : " + ex);
            }

        }

        /// <summary>
        /// Copies only the shopButton, signInButton and sampleBooks entries as strings, skipping
        /// missing or null ones; any other key is dropped. Example: {shopButton: 1, color: "red"}
        /// yields {"shopButton": "1"}.
        /// </summary>
        private static Dictionary<string, string> GetFeaturesFromFeatureSetJson(Dictionary<string, object> feature)
        {
            var pairs = new Dictionary<string, string>();
            object state;
            feature.TryGetValue("shopButton", out state);
            if (state != null)
            {
                pairs.Add("shopButton", state.ToString());
            }

            state = null;
            feature.TryGetValue("signInButton", out state);
            if (state != null)
            {
                pairs.Add("signInButton", state.ToString());
            }

            state = null;
            feature.TryGetValue("sampleBooks", out state);
            if (state != null)
            {
                pairs.Add("sampleBooks", state.ToString());
            }
            return pairs;
        }

        /// <summary>
        /// Auto sign-in is processed only when no user is signed in; a request that arrives while
        /// signed in is ignored.
        /// </summary>
        private void ToDoManager_AutoSignInRequested(string payload)
        {
            if (!RegistrationManager.IsSignedIn)
            {
                RegistrationManager.ProcessAutoSignIn(payload);
                ToDoManager.Start();    //restart to enable now supported requests, such as: feature set
            }
        }

        /// <summary>
        /// Shows the reset notice, and confirming it with OK shuts the application down.
        /// </summary>
        private void ToDoManager_ResetDeviceRequested(object sender, EventArgs eventArgs)
        {
            var title = Strings.ResetDeviceTitle;
            var content = Strings.ResetDeviceContent;

            mainWindow.DisplayConfirmation(title, content, Strings.ConfirmationPopup_OK, () => ApplicationShell.Current.Shutdown());
        }

        /// <summary>
        /// Handling is posted to the main window's dispatcher because it changes view-model books.
        /// When there is no main window, the notification is dropped.
        /// </summary>
        private void ToDoManager_BookUpdatedEvent(BookNotificationArgs args)
        {
            if (mainWindow != null)
            {
                mainWindow.Dispatcher.BeginInvoke((Action)(() =>
                {
                    switch (args.NotificationType)
                    {
                        case NotificationType.Revoked:
                            // A revoked book is removed from the view model instead of having its
                            // status changed.
                            AppDataViewModel.Instance.RemoveBook(args.ProductId);
                            break;
                        case NotificationType.NoMoreLincencesAvailable:
                            ChangeBookStatusTo(args, BookState.Ready);
                            var book =
                                AppDataViewModel.Instance.Books.FirstOrDefault(
                                    x => string.Equals(x.ProductId, args.ProductId));
                            if (book != null)
                            {
                                // Queues the book's title for ShowNoMoreLicencesMessage, which
                                // shows one dialog per queued entry.
                                var toastString = ((ModelCommon)book).Title;
                                _queuedMessages.Post(toastString);
                            }

                            break;
                        case NotificationType.ExtensionFailed:
                            ChangeBookStatusTo(args, BookState.ExtensionError);
                            break;
                        case NotificationType.Updated:
                            ChangeBookStatusTo(args, BookState.Ready);
                            break;
                        case NotificationType.Reassigned:
                            ChangeBookStatusTo(args, BookState.Ready);
                            break;
                        default:
                            break;
                    }
                }), DispatcherPriority.Normal);
            }
        }

        /// <summary>
        /// Writes the new state's string value to the view-model book and to the "status" column in
        /// both the content-manager and book-reader stores, so the two databases agree, then
        /// refreshes the book. An unknown product id is only logged.
        /// </summary>
        private static void ChangeBookStatusTo(BookNotificationArgs args, BookState newState)
        {
            var book =
                AppDataViewModel.Instance.Books.FirstOrDefault(
                    x => string.Equals(x.ProductId, args.ProductId));
            if (book != null)
            {
                book.Status = newState.GetStringValue();
                ContentManagerStore.Instance.UpdateContentDAOByProductID(book.ProductId, "status", book.Status);
                BookReaderStore.Instance.UpdateContentDAOByProductID(book.ProductId, "status", book.Status);
                AppDataViewModel.Instance.UpdateBook(book, 0);

                // For the no-more-licences state, all four extended notification flags for the
                // product are cleared.
                if (newState == BookState.NoMoreLicences)
                {
                    DeviceUtils.SetBookExtendedState(args.ProductId, NotificationType.Revoked.ToString(), false);
                    DeviceUtils.SetBookExtendedState(args.ProductId, NotificationType.Updated.ToString(), false);
                    DeviceUtils.SetBookExtendedState(args.ProductId, NotificationType.Reassigned.ToString(), false);
                    DeviceUtils.SetBookExtendedState(args.ProductId, NotificationType.NoMoreLincencesAvailable.ToString(), false);
                }
            }
            else
            {
                LoggerFactory.Logger.LogError("AppShell.ChangeBookStatusTo(), failed to find a book with productID: " + args.ProductId);
            }
        }

        /// <summary>
        /// Initializes CEF with automatic proxy detection. A false result or an exception is only
        /// logged, and startup continues.
        /// </summary>
        private void InitializeCEF()
        {
            try
            {
                var options = new Settings();
                options.AutoDetectProxySettings = true;

                var cefSuccess = CEF.Initialize(options);
                if (!cefSuccess)
                {
                    LoggerFactory.Logger.LogError("CEF engine failed to initialize.");
                }
            }
            catch (Exception ex)
            {
                LoggerFactory.Logger.LogError(ex);
            }
        }

        /// <summary>
        /// Raised when out-of-box books finish downloading. It notifies the main window, starts the
        /// backup service on the application dispatcher and then runs the backup task, so backups
        /// begin only after the initial content is in place.
        /// </summary>
        private async void UpdateOOTBEBookCollection(object sender, EventArgs args)
        {
            if (mainWindow != null)
            {
                mainWindow.OOTBEDownloadCompleted();
            }
            await applicationDispatcher.BeginInvoke(
                    DispatcherPriority.Normal
                    , new Action(() =>
                    {
                        BackupService.Instance.Start();
                    }));

            BackupTask.Instance.Run();
           
        }

        /// <summary>
        /// Stores the window in the private field used throughout the shell and in
        /// Application.MainWindow. If construction throws, the error is logged and both stay unset.
        /// </summary>
        private void InitializeMainWindow()
        {
            try
            {
                mainWindow = new MainWindow(this);
                base.MainWindow = mainWindow;
            }
            catch (Exception ex)
            {
                LoggerFactory.Logger.LogError(ex.StackTrace);
            }
        }

        /// <summary>
        /// Passes the culture captured in the constructor to the manager. Its per-book data events
        /// go to the main window and its completion event to UpdateOOTBEBookCollection.
        /// </summary>
        private async Task InitializeOOTBEBooks()
        {
            var ootbeManager = new OOTBEManager(CurrentCulture);
            ootbeManager.OOTBEDownloadSucceeded -= UpdateOOTBEBookCollection;
            ootbeManager.OOTBEDownloadSucceeded += UpdateOOTBEBookCollection;
            ootbeManager.AddBookDataToModel -= AddBookDataToModel;
            ootbeManager.AddBookDataToModel += AddBookDataToModel;
            await ootbeManager.GetOotbeBooks();
        }

        /// <summary>
        /// Add information of an OOTBE book to Data View Model
        /// </summary>
        /// <param name="data">Information of the OOTBE book</param>
        private void AddBookDataToModel(BookData data)
        {
            mainWindow.AddBookDataToModel(data);
        }

        /// <summary>
        /// Copies the bundled local content archive only when the local content folder has no
        /// files, so content already there is not replaced on later starts.
        /// </summary>
        private async Task UnpackLocalCds()
        {
            LoggerFactory.Logger.LogInfo("Unpacking local cds.");

            var cds = await WorkingFolders.Instance.LocalCdsFolder();

            var hasFiles = cds.EnumerateFiles().Any();

            if (!hasFiles)
            {
                await WindowsStorageWrapperFactory.GetWrapper().CopyLocalCdsFiles("C:\\EvvezoBookCache\\localcds.zip");
            }

            LoggerFactory.Logger.LogInfo("Unpacking local cds completed.");
        }
        #endregion

        #endregion
    }
}

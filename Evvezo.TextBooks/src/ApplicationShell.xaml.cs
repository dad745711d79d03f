/*
 * Entry point and lifetime handling for the single-instance WPF application shell. The constructor
 * claims the single-instance name and fixes the UI culture. Application_Startup sets up logging,
 * analytics and the splash screen, then queues InitApp, which loads device state, local content
 * and databases on the thread pool while the main window is built, and then swaps the splash for
 * the window. CompleteAppInitialization runs after device registration: to-do manager, out-of-box
 * books, command-line PDF import and a background sync that feeds the no-more-licences message
 * loop. Suspend and resume stop and restart logging, backup and to-do services, and exit releases
 * native components and stops background work within a time limit.
 */
using System;
using System.Diagnostics;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Threading;
using AppResources.Localized;
using CefSharp;
using Evvezo.ContentDelivery;
using Evvezo.ContentDelivery.Registration;
using Evvezo.ContentDelivery.Sync;
using Evvezo.ContentDelivery.ToDo;
using Evvezo.DataAccess;
using Evvezo.Storage.DataAccess.DataStore;
using BackUpAndRestore;
using Evvezo.TextBooks.Helpers;
using Misc;
using Evvezo.TextBooks.Update;
using DataViewModel;
using Evvezo.TextBooks.WebViewer;
using Microsoft.Win32;
using Evvezo.Analytics;
using Evvezo.ContentDelivery.Ootbe;
using Evvezo.ContentDelivery.Processing;
using Evvezo.DataAccess.ContentManager;
using NativeReader;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Environment = System.Environment;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;
using System.Windows;
using LoggerFactory = Misc.LoggerFactory;

namespace Evvezo.TextBooks
{
    using UIDelegates;
    using Common;

    /// <summary>
    /// Interaction logic for ApplicationShell.xaml
    /// </summary>
    [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.LinkDemand, Name="FullTrust")]
    public partial class ApplicationShell : Application, ISingleInstanceApp, ICommonApplication
    {
        /// <summary>
        /// Name used to claim the single-instance lock. A second launch with the same name gets
        /// false from InitializeAsFirstInstance and shuts down in Application_Startup.
        /// </summary>
        public const string UniqueName = "EvvezoTextbooks";
		
		/// <summary>
		/// Set in the constructor to the running shell.
		/// </summary>
		public static ApplicationShell Instance;
		
		/// <summary>
		/// Captured once in the constructor and used for resource strings, the WPF language and the
		/// out-of-box book manager.
		/// </summary>
		public static System.Globalization.CultureInfo CurrentCulture;
		
		/// <summary>
		/// Dispatcher of the thread that ran Application_Startup; InitApp and the backup-service
		/// start are queued on it.
		/// </summary>
		private Dispatcher applicationDispatcher;

	    /// <summary>
	    /// True only when this process is the first instance.
	    /// </summary>
	    private bool isAppNotRunning;

        private MainWindow mainWindow;

        /// <summary>
        /// Queue shared between book notifications, which post titles, and
        /// ShowNoMoreLicencesMessage, which receives them. It is static and never replaced.
        /// </summary>
        private static readonly BufferBlock<string> _queuedMessages = new BufferBlock<string>();

        public ApplicationShell()
        {
            isAppNotRunning = SingleInstance<ApplicationShell>.InitializeAsFirstInstance(UniqueName);

			Instance = this;

		    // Rebuilds the UI culture from the current culture's LCID with user overrides enabled.
		    // That culture is then given to the resource strings and set as the default Language
		    // of every FrameworkElement, so WPF formatting and resource lookup use the same
		    // culture.
		    Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(System.Globalization.CultureInfo.CurrentCulture.LCID, true);
			CurrentCulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
			AppResources.Localized.Strings.Culture = CurrentCulture;
			FrameworkElement.LanguageProperty.OverrideMetadata(typeof(FrameworkElement),	new FrameworkPropertyMetadata(System.Windows.Markup.XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentUICulture.IetfLanguageTag)));
        }

        #region App Lifetime

        /// <summary>
        /// Best practice to spawn any long running tasks is at app startup and NOT during initialized.
        /// Caveat: fire and forget pattern is not suitable for some of these tasks.
        /// </summary>
        private async void Application_Startup(object sender, StartupEventArgs e)
        {
            try
            {
                // Only the first instance initializes; any other shuts down at once.
                if (isAppNotRunning)
                {
                    // A Guest account is relaunched elevated, and this process stops initializing.
                    if (RunElevatedIfGuest())
                    {
                        return;
                    }

                    // Registers crash logging, activation analytics and the power-event handler
                    // before any awaited setup step.
                    AppDomain.CurrentDomain.UnhandledException +=
                    new UnhandledExceptionEventHandler(this.CurrentDomain_UnhandledException);

                    this.Activated += ApplicationShell_Activated;
                    this.Deactivated += ApplicationShell_Deactivated;
                    SystemEvents.PowerModeChanged += PowerModeChanged;

                    // Logging must be running before the analytics session is pushed and before
                    // the later steps write log entries.
                    await InitLog();
                    await InitAnalyticsLog();

					AnalyticsLogger.PushTextbooksAppSession(false);
					
                    AssetsManager.Instance.SetAssetPathsForId(DeviceUtils.DistributorId);
                    SplashWindowManager.Instance.ShowSplashWindow();

					// Captured here on the startup thread, just before InitApp is queued on it.
					applicationDispatcher = Dispatcher.CurrentDispatcher;

                    // A default feature set exists before any remote flags arrive, so
                    // FeaturesContainer is set from this point on.
                    FeaturesContainer = new FeaturesContainerBuilder().Build();

					// Queuing InitApp instead of calling it lets Startup return first, so the
					// splash window can render.
					applicationDispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(InitApp));
                }
                else
                {
                    Application.Current.Shutdown();
                }
            }
            catch (Exception ex)
            {
                LoggerFactory.Logger.LogError(ex.StackTrace);
            }
        }

        /// <summary>
        /// For a Guest account on Windows with major version 6 or higher, shuts the application
        /// down and relaunches the executable through the shell with the "runas" verb, which
        /// requests elevation. It returns true for any Guest, even when no relaunch is tried, so
        /// startup stops in both cases.
        /// </summary>
        private bool RunElevatedIfGuest()
        {
            if (ApplicationShell.GetUserType() == "Guest")
            {
                if (Environment.OSVersion.Version.Major >= 6)
                {
                    ProcessStartInfo proc = new ProcessStartInfo();
                    proc.FileName = Environment.ProcessPath;
                    proc.UseShellExecute = true;
                    proc.Verb = "runas";

                    Application.Current.Shutdown();
                    System.Diagnostics.Process.Start(proc);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Runs the stop or start work on the thread pool and blocks this handler with Wait until
        /// it finishes, so suspend handling completes before the event returns. StatusChange and
        /// any other mode are ignored.
        /// </summary>
        private void PowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            switch (e.Mode)
            {
                case PowerModes.Suspend:
                    Task.Run(async () =>
                        {
                            await StopServicesOnSuspending();
                        }).Wait();
                    
                    break;
                case PowerModes.Resume:
                    Task.Run(async () =>
                        {
                            await StartServicesOnResuming();
                        }).Wait();
                    break;
                case PowerModes.StatusChange:
                    break;
            }
        }

	    /// <summary>
	    /// Restarts both log consumers, which also re-attaches the rotation handlers removed on
	    /// suspend. It then restarts the to-do manager, if one exists, and the backup service;
	    /// errors from those steps are logged.
	    /// </summary>
	    private async Task StartServicesOnResuming()
        {
            await InitLog();
            await InitAnalyticsLog();
            try
            {
                if (ToDoManager != null)
                {
                    ToDoManager.Start();
                }

                BackupService.Instance.Start();
                LoggerFactory.Logger.LogInfo("Application resuming.");
            }
            catch (Exception ex)
            {
                LoggerFactory.Logger.LogError("Error while resuming app:" + ex);
            }
        }

        /// <summary>
        /// Detaches both rotation handlers first so no log backup starts while services stop. It
        /// then logs the analytics stack without popping it and stops background tasks. Errors are
        /// saved through DeviceUtils, since StopRunningTasks stops the log consumers.
        /// </summary>
        private async Task StopServicesOnSuspending()
        {
            try
            {
                LoggerFactory.OnLogsRotated -= Logger_OnLogsRotated;
                AnalyticsLoggerFactory.OnLogsRotated -= Logger_OnLogsRotated;
                LoggerFactory.Logger.LogInfo("Application suspending.");
                var stack = AnalyticsLoggerFactory.Logger.GiveMeEveryThingOnStackWithOutPop();
                LoggerFactory.Logger.LogInfo(stack);
                StopRunningTasks();
                LoggerFactory.Logger.LogInfo("TEST: After stop consumer");
            }
            catch (Exception ex)
            {
                DeviceUtils.SetValue("error", ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Deactivation records an inactive analytics session and stops the idle timer. Activation
        /// reverses both and also pops any idle session.
        /// </summary>
        private void ApplicationShell_Deactivated(object sender, EventArgs e)
        {
			AnalyticsLogger.PushInactiveSession();
			IdleTimer.Instance.StopTimer();
        }

        private void ApplicationShell_Activated(object sender, EventArgs e)
        {
			AnalyticsLogger.PopInactiveSession();
			AnalyticsLogger.PopIdleSession();
			IdleTimer.Instance.StartTimer();
        }

        /// <summary>
        /// Unhooks the power event first, then shuts down device utilities, CEF and the native
        /// reader client and closes the analytics app session. The finally block stops background
        /// tasks and releases the single-instance lock even when a native shutdown step throws.
        /// </summary>
        private void Application_Exit(object sender, ExitEventArgs e)
        {
            SystemEvents.PowerModeChanged -= PowerModeChanged;
			try
			{
                DeviceUtils.Terminate();
                
                CEF.Shutdown();

                NativeReader.EvvezoSushiClient.Terminate();

				AnalyticsLogger.PopTextbooksAppSession();
			}
			catch (Exception ex)
			{
			    LoggerFactory.Logger.LogError("Application_Exit - error while cleaning CEF/Sushi: " + ex);
			}
			finally
			{
                LoggerFactory.Logger.LogInfo("Application_Exit - before stopping services");
			    StopRunningTasks();
                SingleInstance<ApplicationShell>.Cleanup();
			}

            // Note that this code only gets called when the applet is closed normally.
            // If the applet crashes for some reason or needed to be closed, then this code will not be called
            // so make sure that when writing entries to this log, they are flushed immediately.
        }

        /// <summary>
        /// On the thread pool, stops the backup service, cancels the backup task, drains both log
        /// consumers, waits for any sign-in and then closes sync. The caller waits at most 5
        /// seconds and then continues, whatever is still running.
        /// </summary>
        private void StopRunningTasks()
        {
            var timeout = new TimeSpan(0, 0, 5);

            Task.Run(async () =>
            {
                BackupService.Instance.Stop();
                BackUpAndRestore.BackupTask.Instance.Cancel();
                await LoggerFactory.StopConsumer();
                await AnalyticsLoggerFactory.StopConsumer();
                await RegistrationManager.WaitOnSignInCompleted();

                await SyncManager.Instance.Close();
            }).Wait(timeout);
        }

        /// <summary>
        /// Breaks into an attached debugger, then logs the crash with the current stack trace and,
        /// when the object is an Exception, its message and stack. This handler only logs; it does
        /// not keep the process from terminating.
        /// </summary>
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            if (Debugger.IsAttached)
            {
                Debugger.Break();
            }

            var exception = e.ExceptionObject as Exception;

            LoggerFactory.Logger.LogError("UnhandledException");
            LoggerFactory.Logger.LogError(Environment.StackTrace);
            if (exception != null)
            {
                LoggerFactory.Logger.LogError(exception.Message);
                LoggerFactory.Logger.LogError(exception.StackTrace);
            }
        }

        /// <summary>
        /// Same logging for exceptions on the UI thread. Setting Handled keeps the application
        /// running instead of ending it.
        /// </summary>
        private void Application_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            if (Debugger.IsAttached)
            {
                Debugger.Break();
            }

            LoggerFactory.Logger.LogError("DispatcherUnhandledException");
            LoggerFactory.Logger.LogError(Environment.StackTrace);

            if (e.Exception != null)
            {
                LoggerFactory.Logger.LogError(e.Exception.Message);
                LoggerFactory.Logger.LogError(e.Exception.StackTrace);
            }

            e.Handled = true;
        }

        #endregion

        #region Initialization

        #region App

        /// <summary>
        /// Runs on the thread pool from InitApp. A pending device reset is tried first; the flag
        /// stays set when the reset fails, so it is retried on the next start. Local content is
        /// unpacked before the databases load, and CEF starts last. Errors are logged and not
        /// rethrown, so InitApp still goes on to close the splash.
        /// </summary>
        public async Task InitializeApp()
        {
            try
            {
                ResetManager resetManager;

                if (DeviceUtils.ResetDeviceRequired)
                {
                    resetManager = new ResetManager();
                    DeviceUtils.ResetDeviceRequired = !await resetManager.Run();
                }

                var commonSettings = CommonSettings.Instance;

                if (DeviceUtils.UserId == 0)
                {
                    DeviceUtils.UserId = -1;
                }

                try
                {
                    // Device state is initialized before registration starts. A failure here is
                    // logged, and the remaining steps still run.
                    DeviceUtils.Inititialize();
                    PerformDeviceRegistration();
                }
                catch (Exception ex)
                {
                    LoggerFactory.Logger.LogError(ex);
                }

                await UnpackLocalCds();

                await LoadDatabases();
                InitializeCEF();
            }
            catch (Exception ex)
            {
                LoggerFactory.Logger.LogError(ex.Message + " " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Waits for device registration so that RegistrationManager and its preregistration data
        /// are ready before the to-do manager is built from them. Out-of-box books load on the
        /// thread pool, then a command-line PDF import is queued on the dispatcher. A background
        /// task syncs all books and then starts the no-more-licences message loop.
        /// </summary>
        public async Task CompleteAppInitialization()
        {
            try
            {
                await RegistrationManager.WaitOnDeviceRegistration();

                InitializeToDoManager();

                if (ToDoManager != null)
                {
                    ToDoManager.Start();
                }

                LoggerFactory.Logger.LogInfo("Starting to fetch OOTBE books");
                await Task.Run(async () => await InitializeOOTBEBooks());
                LoggerFactory.Logger.LogInfo("OOTBE books fetched");


                string[] cmdLineArgs = Environment.GetCommandLineArgs();

                // Element 0 is the executable path, so more than one element means something was
                // passed on the command line.
                if (cmdLineArgs.Length > 1)
                {
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        RaiseImportUserPdf(cmdLineArgs);
                    }));
                }

                Task.Run(async () =>
                {
                    await SyncManager.Instance.SyncAllBooks();
                    ShowNoMoreLicencesMessage();
                });
            }
            catch (Exception ex)
            {
                LoggerFactory.Logger.LogError(ex.Message + " " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Starts InitializeApp on the thread pool and builds the main window on this UI thread
        /// while that work runs. The window is shown only after initialization finishes, and
        /// ShowDialog keeps this method waiting until the window closes.
        /// </summary>
        private async void InitApp()
        {
            try
            {
                var initializeTask = Task.Run(async () => await InitializeApp());

                SplashWindowManager.Instance.UpdateSplashWindowStatusText(Strings.SplashScreen_Loading_PleaseWait);

                InitializeMainWindow();

                await initializeTask;

                SplashWindowManager.Instance.CloseSplashWindow();
                mainWindow.ShowDialog();
            }
            catch (Exception ex)
            {
                LoggerFactory.Logger.LogError(ex.StackTrace);
            }
        }

        #endregion

        /// <summary>
        /// Load All Database
        /// </summary>
        private async Task LoadDatabases()
        {
            // Stores load in a fixed order. Licenses are read from the content-manager store, so
            // they load after it, and the upgrade script runs last, after the content-manager and
            // book-reader stores it writes to are loaded.
            LoggerFactory.Logger.LogInfo("Loading databases.");
            LoggerFactory.Logger.LogInfo("Loading content manager database.");
            var contentManagerStore = ContentManagerStore.Instance;
            await contentManagerStore.InitializeStore();
            LoggerFactory.Logger.LogInfo("Loading Content Manager database completed.");

            LoggerFactory.Logger.LogInfo("Loading Book Reader database.");
            var readerStore = BookReaderStore.Instance;
            await readerStore.InitializeStore();
            await InitializeLicenses();
            LoggerFactory.Logger.LogInfo("Loading Book Reader database completed.");

            LoggerFactory.Logger.LogInfo("Loading ToDo Client database.");
            var todoClientStore = TodoClientStore.Instance;
            await todoClientStore.InitializeStore();
            LoggerFactory.Logger.LogInfo("Loading ToDo Client database completed.");

            LoggerFactory.Logger.LogInfo("Loading Journal  database.");
            var journalStore = JournalStore.Instance;
            await journalStore.InitializeStore();
            LoggerFactory.Logger.LogInfo("Loading Journal database completed.");

            LoggerFactory.Logger.LogInfo("Loading BookMetadata  database.");
            var bookMetadataStore = BookMetadataStore.Instance;
            await bookMetadataStore.InitializeStore();
            LoggerFactory.Logger.LogInfo("Loading BookMetadata database completed.");
            RunUpgradeScript();
            LoggerFactory.Logger.LogInfo("Loading databases completed.");
        }

        private async void ShowNoMoreLicencesMessage()
        {
            // Runs for the life of the process, because the static buffer is never null: it waits
            // for each queued entry, shows one dialog, then waits again. A worker task polls its
            // cancellation token every 500 ms. Either dialog button cancels it, which ends the
            // await and lets the next entry be shown.
            while(_queuedMessages != null)
            {
                var curProductID = await _queuedMessages.ReceiveAsync();

                var title = Strings.App_HandleNoMoreLincences_No_licences_available_for_this_book;
                // The queued value is inserted into the localized message body.
                var content = string.Format(Strings.App_HandleNoMoreLincences_No_more_licences_available_for_this_book__Please_contact_customer_support_, curProductID);
                var cancelButtonText = Strings.App_HandleNoMoreLincences_Customer_Support;

                var cts = new CancellationTokenSource();

                var noLicencesMessage = Task.Factory.StartNew(o =>
                {
                    var ct = (CancellationToken)o;
                    while (!ct.IsCancellationRequested)
                    {
                        Thread.Sleep(500);
                    }

                }, cts.Token);

                mainWindow.Dispatcher.BeginInvoke(new Action(() =>
                {
                    mainWindow.DisplayConfirmation(title, content, Strings.ConfirmationPopup_OK,
                            cts.Cancel, cancelButtonText,
                            () =>
                            {
                                // The second button opens the support page in the web viewer. If
                                // navigation fails, the standard no-connectivity toast is shown
                                // instead.
                                var url = new WebViewerViewModel(DataViewModel.Enum.WebViewerFeature.externalLinks,
                                    "http://support.example/app/answers/detail/a_id/76");
                                
                                if (!WebViewerPage.NavigateTo(url))
                                {
                                    //show the standard no connectivity alert
                                    var header = Strings.MyStuffPage_NavigateToCustHelp_NoConnectivityTitle;
                                    var body = Strings.MyStuffPage_NavigateToCustHelp_NoConnectivityContent;
									ToastHelper.DisplayTextToastWithHeaderAndBody(header, body);
                                }

                                cts.Cancel();
                            });
                }),
                    DispatcherPriority.Normal);

                await noLicencesMessage;
            }
        }


        /// <summary>
        /// Runs only when settings flag a database upgrade: book statuses are updated first, then
        /// glossary data is reinstalled for each book folder.
        /// </summary>
        private void RunUpgradeScript()
        {
            var isDbUpgradeScriptNeeded = CommonSettings.Instance.IsDbUpgradeScriptNeeded;
            if (isDbUpgradeScriptNeeded)
            {
                LoggerFactory.Logger.LogInfo("Start running DB upgrade");
                UpgradeFromVer31To32();
                ReRunEnhancedContentInstaller();
                LoggerFactory.Logger.LogInfo("DB upgrade script completed.");
            }
        }

        /// <summary>
        /// Treats each folder under the books folder as a product id, clears its glossary rows and
        /// reinstalls its glossary data. A folder that fails is logged, and the loop moves on to
        /// the next.
        /// </summary>
        private async void ReRunEnhancedContentInstaller()
        {
            var cds = await WorkingFolders.Instance.BooksFolder();
            if (cds != null)
            {
                var directories = cds.GetDirectories();
                foreach (var dir in directories)
                {
                    try
                    {
                        var curProductId = dir.Name;
                        CleanGlossaryTable(curProductId);
                        var installer = new EnhancedContentInstaller(curProductId);
                        await installer.SetGlossaryData();
                    }
                    catch (Exception ex)
                    {
                        LoggerFactory.Logger.LogError("erroe while re-running enhanced content installer afte upgrade:" + dir.Name + "/ " + ex);
                    }
                }
            }
        }

        private void CleanGlossaryTable(string prodId)
        {
            CustomDataStore.Instance.CleanupGlossaryUsingTransaction(prodId);
        }

        /// <summary>
        /// Each statement runs in its own transaction. If one throws, the later ones are skipped
        /// and the error is logged.
        /// </summary>
        private void UpgradeFromVer31To32()
        {
            try
            {
                ContentManagerStore.Instance.GetDataStore().ExecuteStatementInTransaction(() => ContentManagerStore.Instance.UpdateBookStatusOnAppUpgrade());
                BookReaderStore.Instance.GetDataStore().ExecuteStatementInTransaction(() => BookReaderStore.Instance.UpdateBookStatusOnAppUpgrade());
                BookReaderStore.Instance.GetDataStore().ExecuteStatementInTransaction(() => BookReaderStore.Instance.UpdateAnchorTermStatusToActive());
            }
            catch(Exception ex)
            {
                LoggerFactory.Logger.LogError("Error while trying to upgrade book statuses after app upgrade from 3.1:" + ex);
            }
        }

        /// <summary>
        /// On the thread pool, makes sure the license manager singleton exists, then copies every
        /// license row from the content-manager store into it, mapping the product id, info and
        /// update fields. Any failure is logged, and the returned task still completes normally.
        /// </summary>
        private Task InitializeLicenses()
        {
            return Task.Run(() =>
            {
                try
                {
                    ProductLicenseManager.Instance();
                    var licensesInDb = ContentManagerStore.Instance.LoadProductLicenseDAOs();
                    var licenses = licensesInDb.Select(license => new ProductLicense
                    {
                        productId = license.Product_id, 
                        licenseInfo = license.License_info, 
                        licenseUpdate = license.License_update
                    });
                    
                    foreach (var license in licenses)
                    {
                        ProductLicenseManager.Instance().addLicense(license);
                    }
                }
                catch (Exception e)
                {
                    LoggerFactory.Logger.LogError(e);
                }
            });
        }

        #endregion
    }
}

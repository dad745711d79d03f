/*
 * Runs the settings side panel, which switches between settings, sign-in, registration, about,
 * terms-of-use and redeem-code panels by collapsing every captured ContentControl and showing one.
 * Registration manager events and feature updates recompute the sign-in and create-account button
 * visibility, and a two-second timer relabels those buttons from the OAuth validity check. Two web
 * views are created on Loaded. SetupBrowserOnInitializeAndNavigate holds each load until its
 * browser reports it is initialized, then hands it to LoadInWebview. A small converter at the end
 * maps Visible to Collapsed and any other visibility to Visible.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Evvezo.TextBooks.Controls;

namespace Evvezo.TextBooks.View.Registration
{
    using System.Windows.Input;
    using AppResources;
    using AppResources.Localized;
    using Localized = AppResources.Localized;
    using Common;
    using DataViewModel;
    using DataViewModel.Enum;
    using Evvezo.ContentDelivery.Registration;
    using Misc;
    using TextBooks.WebViewer;
    using Evvezo.TextBooks.View.Registration.ForPage;
    using System.Windows.Threading;
    using CefSharp;
    using CefSharp.Wpf;

    /// <summary>
    /// Interaction logic for SettingsPanelUserControl.xaml
    /// </summary>
    public partial class SettingsPanelUserControl : UserControl, INotifyPropertyChanged
    {
        #region Variables
        private ApplicationShell _app = ApplicationShell.Instance;
        /// <summary>
        /// Filled once in the constructor from the direct ContentControl children of
        /// mainRootForContentControls, and used by ToggleVisibilityForControl as the set of panels
        /// to collapse.
        /// </summary>
        List<ContentControl> listOfControls = new List<ContentControl>();

        /// <summary>
        /// Raised with null event args after a successful sign-in, once the panel has switched back
        /// to settings.
        /// </summary>
        public event EventHandler RegisterCompleted;

        private SettingsPanelUserControlViewModel _viewModel;
        private string _title;
        /// <summary>
        /// True while the registration manager reports a sign-in in progress, which makes
        /// SignInVisible collapse.
        /// </summary>
        private bool m_isSigningIn;

        private DispatcherTimer TimerSignInCheck = new DispatcherTimer();

        /// <summary>
        /// Both web views stay null until OnLoaded creates them.
        /// </summary>
        private WebView TermsOfUseWebView;
        private WebView RedeemCodeWebView;

        public SettingsPanelUserControl()
        {
            InitializeComponent();

            // Removing each handler before adding it keeps this instance subscribed exactly once
            // per event.
            _app.RegistrationManager.SignInCompleted -= RegistrationManager_SignInCompleted;
            _app.RegistrationManager.SignInCompleted += RegistrationManager_SignInCompleted;
            _app.RegistrationManager.SigningIn -= RegistrationManager_SigningIn;
            _app.RegistrationManager.SigningIn += RegistrationManager_SigningIn;

            _app.FeaturesUpdated -= _app_FeaturesUpdated;
            _app.FeaturesUpdated += _app_FeaturesUpdated;

            // XAML bindings to SignInVisible, RegisterVisible, Title and ViewModel resolve against
            // this control itself.
            DataContext = this;
            // This snapshot is taken right after InitializeComponent, so ContentControls added to
            // the root later are not toggled.
            listOfControls.AddRange(mainRootForContentControls.Children.OfType<ContentControl>());
            this.Loaded += OnLoaded;

            TimerSignInCheck.Tick += TimerSignInCheckOnTick;
            TimerSignInCheck.Interval = TimeSpan.FromSeconds(2.0);

            if(!TimerSignInCheck.IsEnabled)
            {
                TimerSignInCheck.Start();
            }

            // The ViewModel setter raises no change notification, so bindings refresh only when
            // ViewModel_PropertyChanged raises "ViewModel".
            ViewModel = new SettingsPanelUserControlViewModel();
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The redeem view goes in at index 0, so it sits beneath the other children of gridRedeem,
        /// such as its busy indicator. The terms view is appended. Only the redeem view gets
        /// placeholder HTML, which loads once its browser is initialized.
        /// </summary>
        void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            RedeemCodeWebView = new WebView()
            {
                HorizontalAlignment = HorizontalAlignment.Stretch,
                VerticalContentAlignment = VerticalAlignment.Stretch
            };

            gridRedeem.Children.Insert(0, RedeemCodeWebView);

            TermsOfUseWebView = new WebView
            {
                HorizontalAlignment = HorizontalAlignment.Stretch,
                VerticalContentAlignment = VerticalAlignment.Stretch,
            };

            gridTerm.Children.Add(TermsOfUseWebView);

            RedeemCodeWebView.BeginInit();

            SetupBrowserOnInitializeAndNavigate(RedeemCodeWebView, null, "<html><body bgcolor='#102833'></body></html");
            RedeemCodeWebView.PropertyChanged += RedeemCodeWebViewLoadingHandler;
        }

        /// <summary>
        /// The spinner shows only while a real page loads. Loading while the address is about:blank
        /// counts as idle. The update is queued on the view's dispatcher, so the indicator is
        /// changed on its UI thread.
        /// </summary>
        void RedeemCodeWebViewLoadingHandler(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsLoading")
            {
                var isLoading = RedeemCodeWebView.IsLoading && RedeemCodeWebView.Address != "about:blank";
                RedeemCodeWebView.Dispatcher.BeginInvoke(
                    new Action(() => { UpdateRedeemCodeWebViewBusyIndicator(isLoading); }));
            }
        }

        /// <summary>
        /// Visibility, IsEnabled and Spin are switched together, so a hidden indicator also stops
        /// spinning.
        /// </summary>
        void UpdateRedeemCodeWebViewBusyIndicator(bool isLoading)
        {
            RedeemCodeWebViewBusyIndicator.Visibility = isLoading ? Visibility.Visible : Visibility.Collapsed;
            RedeemCodeWebViewBusyIndicator.IsEnabled = isLoading;
            RedeemCodeWebViewBusyIndicator.Spin = isLoading;
        }

        /// <summary>
        /// Sets the button visibilities directly instead of through bindings. For example, with the
        /// feature enabled, the user not signed in and no sign-in running, SignInVisible is
        /// Visible, so SignIn becomes Visible.
        /// </summary>
        void _app_FeaturesUpdated()
        {
            SignIn.Visibility = SignInVisible == Visibility.Visible && _app.FeaturesContainer.IsSignInFeatureEnabled ? Visibility.Visible : Visibility.Collapsed;
            CreateNewAccount.Visibility = RegisterVisible == Visibility.Visible && _app.FeaturesContainer.IsSignInFeatureEnabled ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Only IsRedeemAccessCodeVisible is forwarded. Raising "ViewModel" makes every binding
        /// that goes through the ViewModel path re-evaluate on the UI thread.
        /// </summary>
        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsRedeemAccessCodeVisible")
            {
                this.Dispatcher.InvokeAsync(() =>
                    {
                        this.OnPropertyChanged("ViewModel");
                    });
            }
        }

        private void RegistrationManager_SigningIn(bool isSigningIn)
        {
            m_isSigningIn = isSigningIn;
            OnPropertyChanged("SignInVisible");
        }

        /// <summary>
        /// Relabels the buttons only while both are visible. When OAuthCallValid is false, SignIn
        /// gets empty content and CreateNewAccount shows the cannot-validate text instead of its
        /// normal label.
        /// </summary>
        private void TimerSignInCheckOnTick(object sender, EventArgs eventArgs)
        {
            if(SignIn != null && SignIn.Visibility == Visibility.Visible && CreateNewAccount != null && CreateNewAccount.Visibility == Visibility.Visible)
            {
                bool isOAuthCallValid = DeviceUtils.OAuthCallValid;
                SignIn.Content = isOAuthCallValid ? Strings.SignIn : string.Empty;
                CreateNewAccount.Content = isOAuthCallValid ? Strings.CreateaNewAccountLabel : Strings.CantValidateAgainstServer;
            }
        }
    
        /// <summary>
        /// Failed sign-ins are ignored. On success, the work is marshalled to the UI thread:
        /// refresh both visibility notifications, reapply the button visibility, reset the title,
        /// return to the settings panel, then raise RegisterCompleted.
        /// </summary>
        private void RegistrationManager_SignInCompleted(object sender, OperationCompletedArgs args)
        {
            this.Dispatcher.InvokeAsync(() =>
            {
                if (args.Result)
                {
                    this.OnPropertyChanged("RegisterVisible");
                    this.OnPropertyChanged("SignInVisible");
                    _app_FeaturesUpdated();
                    Title = Strings.SettingsPanel_Title;
                    ToggleVisibilityForControl(settingsControlPanel);

                    if (RegisterCompleted != null)
                        RegisterCompleted(this, null);

                }
            });
        }

        /// <summary>
        /// Collapses every captured panel and then shows c. If c is not in the captured list, it is
        /// still made visible.
        /// </summary>
        private void ToggleVisibilityForControl(ContentControl c)
        {
            listOfControls.ForEach(p => {p.Visibility = System.Windows.Visibility.Collapsed; });
            c.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Visible only when the sign-in feature is enabled and the user is neither registered nor
        /// signed in.
        /// </summary>
        public Visibility RegisterVisible
        {
            get
            {
                var isFeatureEnabled = _app.FeaturesContainer.IsSignInFeatureEnabled;
                if (!isFeatureEnabled)
                    return Visibility.Collapsed;

                return (!_app.RegistrationManager.IsRegistered && !_app.RegistrationManager.IsSignedIn) ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Visible only when the sign-in feature is enabled, the user is not signed in and no
        /// sign-in is in progress.
        /// </summary>
        public Visibility SignInVisible
        {
            get
            {
                var isFeatureEnabled = _app.FeaturesContainer.IsSignInFeatureEnabled;

                if (!isFeatureEnabled)
                    return Visibility.Collapsed;

                return (!_app.RegistrationManager.IsSignedIn && !m_isSigningIn) ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                OnPropertyChanged("Title");
            }
        }

        public SettingsPanelUserControlViewModel ViewModel
        {
            get { return _viewModel; }
            set { _viewModel = value; }
        }
        #endregion

        #region OnPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// An ArgumentException thrown by a subscriber is logged and swallowed. Other exceptions
        /// propagate to the caller.
        /// </summary>
        private void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                try
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(info));
                }
                catch (ArgumentException argEx)
                {
                    LoggerFactory.Logger.LogError(argEx);
                }
            }
        }
        #endregion

        #region Event Handlers

        #region Sign In/Create New Account

        /// <summary>
        /// OAuth validity is checked again at click time, because the timer-updated labels can be
        /// up to two seconds old.
        /// </summary>
        private void SignInClick(object sender, RoutedEventArgs e)
        {
            bool isOAuthCallValid = DeviceUtils.OAuthCallValid;
            if (isOAuthCallValid)
            {
                Title = Strings.SignInLabel;
                ToggleVisibilityForControl(signControlPanel);
            }
            else
            {
                ShowCantValidateAgainstServerMessage();
            }
        }

        /// <summary>
        /// Reports the failure through the shared AppDataViewModel popup flag rather than through a
        /// message in this control.
        /// </summary>
        private void ShowCantValidateAgainstServerMessage()
        {
            AppDataViewModel.Instance.WrongClockPopupVisibility = Visibility.Visible;
        }

        private void CreateNewAccountClick(object sender, RoutedEventArgs e)
        {
            bool isOAuthCallValid = DeviceUtils.OAuthCallValid;
            if (isOAuthCallValid)
            {
                Title = Strings.CreateAnAccount;
                ToggleVisibilityForControl(registerControlPanel);
            }
            else
            {
                ShowCantValidateAgainstServerMessage();
            }
        }
        #endregion

        #region About
        private void AboutClick(object sender, RoutedEventArgs e)
        {
            Title = Strings.About;
            ToggleVisibilityForControl(aboutControlPanel);
        }

        /// <summary>
        /// Replaces the YYYY and XXXX tokens in the XAML text with the app version and the build
        /// number. Once replaced, the tokens are gone, so later Loaded events change nothing.
        /// </summary>
        private void txtVersion_loaded(object sender, RoutedEventArgs e)
        {
            txtVersion.Text = txtVersion.Text.Replace("YYYY", AppResourceManager.Instance.AppVersion);
            txtVersion.Text = txtVersion.Text.Replace("XXXX", AppResourceManager.Instance.BuildNumber);
        }


        #endregion

        #region Help

        /// <summary>
        /// Opens the help address in the web viewer page. The bars are hidden only if navigation
        /// succeeds; otherwise a no-connectivity toast is shown without being awaited.
        /// </summary>
        private void HelpClick(object sender, RoutedEventArgs e)
        {
            string url = Localized.Resources.HelpUri;
            var vm = new WebViewerViewModel(WebViewerFeature.TermsOfUse, url);
            if (WebViewerPage.NavigateTo(vm))
            {
                Application.Current.MainWindow.As<MainWindow>().HideAppBars();
                Application.Current.MainWindow.As<MainWindow>().HideRightBar();
            }
            else
            {
                ToastNotificationService.Instance.Notify(Strings.NoConnectivityTitle, Strings.NoConnectivityContent);
            }


        }
        #endregion

        #region Terms of Use

        private void TermsOfUseClick(object sender, RoutedEventArgs e)
        {
            // The install directory is the assembly path up to its last backslash, and it fills
            // the {0} slot of the localized terms-of-use format string.
            var installDirectory = Assembly.GetExecutingAssembly().Location.With(x => x.Substring(0, x.LastIndexOf("\\")));
            var fileLocation = string.Format(Localized.Resources.TermsofUseUri, installDirectory);
            Title = Strings.TermsofUse;
            ToggleVisibilityForControl(TermsOfUseControlPanel);

            // Navigates again on every click, so the terms page is reloaded each time the panel
            // opens.
            SetupBrowserOnInitializeAndNavigate(TermsOfUseWebView, fileLocation);
        }
        #endregion

        #region Black Arrow Click/Back to settings
        private void BtnBack_OnClick(object sender, RoutedEventArgs e)
        {
            ShowSettings();
        }

        /// <summary>
        /// If the registration panel is on step 2, the back action returns it to step 1 and stays
        /// on registration. Otherwise it goes back to the settings panel.
        /// </summary>
        public void ShowSettings()
        {
            // When the username is empty, set the visibility of the username block as collapsed
            txtUsername_Loaded(null, null);

            if (registerControlPanel.Visibility == Visibility.Visible && registerUserControl.CurrentStep == 2)
            {
                registerUserControl.ToggleStep1();
                return;
            }
            Title = Strings.TextBooksTitle;
            ToggleVisibilityForControl(settingsControlPanel);
        }
        #endregion

        #endregion 
        /// <summary>
        /// The cache removal and Process.Start are queued on the dispatcher, so they run after the
        /// click handling returns. Process.Start opens the address through the shell.
        /// </summary>
        private void Hyperlink_Click_1(object sender, MouseButtonEventArgs e)
        {
            // Remove the browser cache for the chat url first, otherwise a cached
            // redirect would send the user to an outdated chat link
            var url = "http://chat.example/app/chat/chat_launch";
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                Evvezo.TextBooks.Common.Utils.RemoveBrowserCache(url);
                Process.Start(url);
            }), System.Windows.Threading.DispatcherPriority.Normal);
        }

        private void txtUsername_Loaded(object sender, RoutedEventArgs e)
        {
            // When the username block is loaded, we should check user email
            // If it is empty or null string, we should hid the username block
            var userEmail = CommonSettings.Instance.GetAppDataSettingsValue("UserEmailKey", true) as string;
            if (userEmail == null || userEmail.Trim().Length == 0)
            {
                UsernameContainer.Visibility = Visibility.Collapsed;
            }
            else
            {
                UsernameContainer.Visibility = Visibility.Visible;
            }
            txtUsernameLine1.Text = string.Format(Strings.SettingsPanel_UserNameFormat, string.Empty);
            txtUsernameLine2.Text = userEmail;

        }
        #region Redeem Code

        /// <summary>
        /// The spinner is switched on before navigation starts, so it shows at once instead of
        /// waiting for the loading handler. With no connection, the panel is left unchanged and the
        /// toast is awaited.
        /// </summary>
        private async void RedeemAccessCode_OnClick(object sender, RoutedEventArgs e)
        {
            if(NetworkConnectionHelper.Instance.InternetConnectionIsOn)
            {
                this.Title = Strings.RedeemAccessCode;
                ToggleVisibilityForControl(RedeemCodeControlPanel);

                UpdateRedeemCodeWebViewBusyIndicator(true);

                NavigateToRedeemCodeWebView();
            }
            else
            {
                var title = Strings.NoConnectivityTitle;
                var notificationText = Strings.NoConnectivityContent;
                await ToastNotificationService.Instance.Notify(title, notificationText);
            }
        }

        /// <summary>
        /// Builds the query from the token, the email, app details and the UI language, and
        /// URL-encodes only the email. The base address gets '?' before the parameters, or '&amp;'
        /// if it already contains a '?'.
        /// </summary>
        void NavigateToRedeemCodeWebView()
        {
            var redeemCodeUrl = AppResourceManager.Instance.RedeemAccessCodeURL;

            var queryParameters = new Dictionary<string, string>()
            {
                {"x-token", new PreregistrationUtils().OathToken},
                {"x-email", HttpUtility.UrlEncode(new PreregistrationUtils().UserEmail)},
                {"x-knoapp", AppResourceManager.Instance.EvvezoApp},
                {"x-knoappversion", AppResourceManager.Instance.AppVersionNumber},
                {"x-knolang", CultureInfo.CurrentUICulture.TwoLetterISOLanguageName}
            };

            var kvppromoExtraParams = string.Join("&", queryParameters.Select(p => string.Format("{0}={1}", p.Key, p.Value)));

            var redeemCodeNavigateUrl = string.Format("{0}{1}{2}", redeemCodeUrl, (redeemCodeUrl.Contains("?") ? "&" : "?"), kvppromoExtraParams);

            SetupBrowserOnInitializeAndNavigate(RedeemCodeWebView, redeemCodeNavigateUrl);
        }

        #endregion

        /// <summary>
        /// If the browser is not initialized yet, a one-shot handler removes itself after loading.
        /// Each call made before initialization adds its own handler, so every pending load runs
        /// once initialization completes.
        /// </summary>
        void SetupBrowserOnInitializeAndNavigate(WebView webView, string url = null, string placeholderHtml = null)
        {
            if (webView.IsBrowserInitialized)
            {
                LoadInWebview(webView, url, placeholderHtml);
            }
            else
            {
                PropertyChangedEventHandler handler = null;
                handler = (o, args) =>
                {
                    if (args.PropertyName == "IsBrowserInitialized" && webView.IsBrowserInitialized)
                    {
                        LoadInWebview(webView, url, placeholderHtml);
                        webView.PropertyChanged -= handler;
                    }
                };
                webView.PropertyChanged += handler;
            }
        }

        /// <summary>
        /// The placeholder HTML is loaded first. The URL load waits about 10 ms after that, so it
        /// is issued after the placeholder. Exceptions, including those raised after the await, are
        /// logged and swallowed because this method is async void.
        /// </summary>
        async void LoadInWebview(WebView webView, string url = null, string placeholderHtml = null)
        {
            try
            {
                if (!string.IsNullOrEmpty(placeholderHtml))
                {
                    webView.LoadHtml(placeholderHtml);
                }

                if (!string.IsNullOrEmpty(url))
                {
                    await Task.Delay(10);
                    webView.Load(url);
                }
            }
            catch (Exception e)
            {
                LoggerFactory.Logger.LogError(e);
            }
        }
    }

    /// <summary>
    /// A one-way converter: Visible becomes Collapsed, and Collapsed or Hidden becomes Visible. It
    /// expects a Visibility value, and ConvertBack is unsupported.
    /// </summary>
    public sealed class VisibilityToVisibilityInverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if ((Visibility)value != Visibility.Visible)
                return value = Visibility.Visible;
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

/*
 * A view model decides whether the redeem-access-code entry is shown and opens the redemption web
 * page. The entry is visible only while the user is signed in and the internet connection is on.
 * Sign-in completions and connection changes re-raise PropertyChanged so that bindings read the
 * value again. The parameterless constructor pulls application singletons, and the other
 * constructor accepts them directly. Two protected virtual methods let a subclass replace
 * analytics logging and navigation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using Evvezo.Analytics;

namespace Evvezo.TextBooks.View.Registration
{
    public class SettingsPanelUserControlViewModel : INotifyPropertyChanged
    {
        private readonly Evvezo.ContentDelivery.Registration.IRegistrationManager
            _registrationManager;

        private readonly Misc.INetworkConnectionHelper _networkConnectionHelper;
        private readonly Misc.INotificationService _toastNotificationService;
        private readonly AppResources.AppResourceManager _appResourceManagerInstance;

        public SettingsPanelUserControlViewModel()
            : this(
                ApplicationShell.Instance.RegistrationManager,
                Misc.NetworkConnectionHelper.Instance,
                Misc.ToastNotificationService.Instance,
                AppResources.AppResourceManager.Instance)
        {
        }

        /// <summary>
        /// registrationManager and networkConnectionHelper must be non-null, because both are
        /// subscribed to at once.
        /// </summary>
        public SettingsPanelUserControlViewModel(
            Evvezo.ContentDelivery.Registration.IRegistrationManager registrationManager,
            Misc.INetworkConnectionHelper networkConnectionHelper,
            Misc.INotificationService toastNotificationService,
            AppResources.AppResourceManager appResourceManagerInstance)
        {
            _registrationManager = registrationManager;
            _networkConnectionHelper = networkConnectionHelper;
            _toastNotificationService = toastNotificationService;
            _appResourceManagerInstance = appResourceManagerInstance;
            _networkConnectionHelper.InternetConnectionStatusChanged += _networkConnectionHelper_InternetConnectionStatusChanged;
            _registrationManager.SignInCompleted += RegistrationManager_SignInCompleted;
        }

        private void RegistrationManager_SignInCompleted(object sender, Evvezo.ContentDelivery.Registration.OperationCompletedArgs args)
        {
            // Any completion, successful or not, makes bindings re-read visibility, which checks
            // IsSignedIn itself.
            this.OnPropertyChanged("IsRedeemAccessCodeVisible");
        }

        void _networkConnectionHelper_InternetConnectionStatusChanged(bool connectionON)
        {
            this.OnPropertyChanged("IsRedeemAccessCodeVisible");
        }

        /// <summary>
        /// Computed on every read from the manager and the network helper; nothing is cached.
        /// </summary>
        public Visibility IsRedeemAccessCodeVisible
        {
            get
            {
                if (_registrationManager.IsSignedIn && _networkConnectionHelper.InternetConnectionIsOn)
                    return Visibility.Visible;
                else return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Returns false after a no-connectivity toast when offline; otherwise it returns whatever
        /// NavigateToWebView reports.
        /// </summary>
        public async Task<bool> RedeemAccessCode()
        {
            bool returnResult = false;
            if(!_networkConnectionHelper.InternetConnectionIsOn)
            {
                // Offline texts come from the localized strings, while the redirect URL comes from
                // the resource manager instance.
                string title = AppResources.Localized.Strings.NoConnectivityTitle;
                string content = AppResources.Localized.Strings.NoConnectivityContent;
                await _toastNotificationService.Notify(title,content);
                returnResult = false;
            }
            else
            {
                string redirectUrl = _appResourceManagerInstance.RedeemAccessCodeURL;

                DataViewModel.Enum.WebViewerFeature redirectFeature = DataViewModel.Enum.WebViewerFeature.RedeemAccessCodeFeature;

                DataViewModel.WebViewerViewModel viewModel = new DataViewModel.WebViewerViewModel(redirectFeature, redirectUrl);
                // Logging is awaited before navigation, so a slow analytics call delays the page
                // opening.
                await LogWebViewOpenToAnalytics(redirectUrl);
                returnResult = NavigateToWebView(viewModel);
            }

            return returnResult;
        }

        protected virtual async Task LogWebViewOpenToAnalytics(string uri)
        {
            // The URL is sent with an empty property dictionary.
            await AnalyticsLogger.LogWebViewUrl(uri, new Dictionary<string, string>());
        }

        /// <summary>
        /// Virtual so a subclass can replace the static page navigation, which cannot be
        /// substituted otherwise.
        /// </summary>
        protected virtual bool NavigateToWebView(DataViewModel.WebViewerViewModel viewModel)
        {
            return TextBooks.WebViewer.WebViewerPage.NavigateTo(viewModel);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// An ArgumentException from a subscriber is logged and swallowed; other exceptions reach
        /// the caller.
        /// </summary>
        private void OnPropertyChanged (string info)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;

            if (handler != null)
            {
                try
                {
                    PropertyChangedEventArgs args = new PropertyChangedEventArgs(info);
                    handler(this, args);
                }
                catch (ArgumentException ex)
                {
                    Misc.LoggerFactory.Logger.LogError(ex);
                }
            }
        }
    }
}

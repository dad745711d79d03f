/*
 * Shows web content in an embedded CefSharp browser inside a WPF page, with an address box and
 * navigation, refresh, save and delete buttons held in app bars that the shell displays. The
 * constructor builds the identity values and wires every handler. The navigation controller's
 * Navigated event then hands over the view model, and Loaded puts the app bars on screen. The
 * first load starts only when the browser reports it is initialized, and it goes to the view
 * model's address with query parameters added for matching hosts. Later browser property changes
 * are queued onto the dispatcher to keep the view model and buttons in sync, to inject page
 * scripts as each load starts, and to refresh button states when it ends.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Windows.Threading;
using CefSharp;
using DataViewModel;
using Evvezo.Analytics;
using Evvezo.ContentDelivery.Registration;
using Misc;
using Evvezo.TextBooks.Helpers;

namespace Evvezo.TextBooks.WebViewer
{
    /// <summary>
    /// Interaction logic for WebViewerPage.xaml
    /// </summary>
    public partial class WebViewerPage : Page, IRequestHandler
    {
        /// <summary>
        /// Replaces window.open in the page, so a pop-up request loads its address in the current
        /// browser instead of a new window. It is injected at the start of every load.
        /// </summary>
        private const string JavaScriptOverrideWindowOpenScript = @"
            (function() {
	            window.open = function (url, name, features) {
                    window.location.href = url;
                };
            })()";

        /// <summary>
        /// Clears the target attribute of every link and form so that they open in place. It runs
        /// once straight away, then again 100 ms after the last DOM subtree change, because each
        /// change restarts the timer; a burst of changes therefore triggers a single pass.
        /// </summary>
        private const string JavaScriptRemoveTargetsScript =
            @"
            (function() {
	            if (!document) return;
	            if (!document.addEventListener) return;                
	
	            var timeout = null;
	            var handler = function() {
		            if (!document) return;

		            if (document.links && document.links.length) {
		                for(var i = 0; i < document.links.length; i++) 
			                document.links[i].target = '';
                    }
                    if (document.forms && document.forms.length) {
		                for(var i = 0; i < document.forms.length; i++) 
			                document.forms[i].target = '';
                    }
	            };
	            var timeoutResetter = function() {
                    clearTimeout(timeout);
		            timeout = setTimeout(handler, 100);
	            };
	
                handler();
	            document.addEventListener('DOMSubtreeModified', timeoutResetter, false);
            })()";

        /// <summary>
        /// Defines window.evvezoProcessUrl for page scripts, forwarding the address to the
        /// evvezoNativeLogger object registered in HookUpEvents. Any error from that call is
        /// swallowed, so page scripts keep running. It is injected only when ShouldInjectScripts
        /// allows it.
        /// </summary>
        private const string JavaScriptAnalyticsAdapterScript =
            @"
            (function() {
				window.evvezoProcessUrl = function(url) {
					try {
						evvezoNativeLogger.ProcessUrl(url);
					} catch(e) {
					}				
				};	
            })()";

        private const string FaviconImageProviderUriFormat = "http://g.etfv.co/{0}";

        private WebViewerPageTopAppBar _webViewerPageTopAppBar;
        private WebViewerPageBottomAppBar _webViewerPageBottomAppBar;

        private WebViewerViewModel m_viewModel;
        /// <summary>
        /// Matches a host that is exactly the fixed domain, or any subdomain of it whose labels
        /// consist of letters, hyphens and underscores. It decides both query-parameter injection
        /// and analytics-script injection.
        /// </summary>
        private readonly System.Text.RegularExpressions.Regex RegexMatchingEvvezoComDomains = new System.Text.RegularExpressions.Regex("^([a-zA-Z\\-_]+\\.)*bookvendor\\.example$");

        /// <summary>
        /// Setting the view model also makes it the page's DataContext, so XAML bindings follow
        /// each replacement.
        /// </summary>
        public WebViewerViewModel ViewModel
        {
            get { return m_viewModel; }
            set { DataContext = m_viewModel = value; }
        }

        /// <summary>
        /// Created on first access with the view model current at that moment; later view models
        /// reach it through InstanceNavigated.
        /// </summary>
        private WebViewerPageTopAppBar WebViewerPageTopAppBar
        {
            get
            {
                return _webViewerPageTopAppBar ?? (_webViewerPageTopAppBar = new WebViewerPageTopAppBar(ViewModel));
            }
        }

        /// <summary>
        /// First accessed from HookUpEvents in the constructor, while ViewModel is still null, so
        /// the view model reaches this bar only through the assignment in InstanceNavigated.
        /// </summary>
        private WebViewerPageBottomAppBar WebViewerPageBottomAppBar
        {
            get
            {
                return _webViewerPageBottomAppBar ??
                       (_webViewerPageBottomAppBar = new WebViewerPageBottomAppBar(ViewModel));
            }
        }

        /// <summary>
        /// Despite the name, this class does not send these values as HTTP headers: PrepareUri
        /// appends them as query parameters to addresses on matching hosts. The values are read
        /// once at construction.
        /// </summary>
        private Dictionary<string, string> AdditionalHeaders { get; set; }

        public WebViewerPage()
        {
            InitializeComponent();
            // Only the email is URL-encoded; the other values go into the query string as read.
            // The language entry is the two-letter code of the UI culture, such as "en".
            AdditionalHeaders = new Dictionary<string, string>
            {
                {"x-token", new PreregistrationUtils().OathToken},
                {"x-email", HttpUtility.UrlEncode(new PreregistrationUtils().UserEmail)},
                {"x-knoapp", AppResources.AppResourceManager.Instance.EvvezoApp},
                {"x-knoappversion", AppResources.AppResourceManager.Instance.AppVersionNumber},
                {"x-knolang", CultureInfo.CurrentUICulture.TwoLetterISOLanguageName},
            };
            // Subscribes to Navigated here, the only place the view model is supplied.
            // WebViewerPageLoaded reads ViewModel and so relies on that event having arrived
            // first.
            HookUpEvents();
        }

        /// <summary>
        /// Opens the viewer through the navigation controller, passing the view model as the extra
        /// data that InstanceNavigated picks up. When there is no internet connection it returns
        /// false without navigating, so the caller can react.
        /// </summary>
        public static bool NavigateTo(WebViewerViewModel viewModel)
        {
            if (NetworkConnectionHelper.Instance.InternetConnectionIsOn)
            {
                NavigationController.Instance
                    .NavigateTo(PageType.WebViewer, viewModel);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Puts this page's bars into the shell, skipping the bottom bar when the view model hides
        /// it. Back and Go stay disabled until UpdateBackStackKeys runs on the first load state
        /// change.
        /// </summary>
        private void WebViewerPageLoaded(object sender, RoutedEventArgs e)
        {
            ApplicationShell.Instance.MainWindow.ShowInTopBar(WebViewerPageTopAppBar);
            ApplicationShell.Instance.MainWindow.ClearBottomBar();
            if (!ViewModel.IsBottomAppBarAlwaysHidden)
                ApplicationShell.Instance.MainWindow.ShowInBottomBar(WebViewerPageBottomAppBar);
            ApplicationShell.Instance.MainWindow.ShowAppBars();

            // Removing before adding keeps a single subscription, because HookUpEvents has already
            // subscribed and Loaded can fire more than once.
            NavigationController.Instance.Navigating -= NavWindowNavigating;
            NavigationController.Instance.Navigating += NavWindowNavigating;

            WebViewerPageBottomAppBar.NavigateBackButton.IsEnabled = false;
            WebViewerPageBottomAppBar.NavigateButton.IsEnabled = false;
            WebViewerPageBottomAppBar.RefreshButton.IsEnabled = true;
        }

        /// <summary>
        /// Loading an empty document replaces the current page content when the page leaves the
        /// visual tree. The view model is then told it is closing, and the controller events are
        /// released.
        /// </summary>
        private void WebViewerPageUnloaded(object sender, RoutedEventArgs e)
        {
            WebView.LoadHtml(string.Empty);
            ViewModel.OnClosing();
            NavigationController.Instance.Navigating -= NavWindowNavigating;
            NavigationController.Instance.Navigated -= InstanceNavigated;
        }

        /// <summary>
        /// Calls UnhookEvents first so that repeated calls do not stack duplicate event handlers.
        /// </summary>
        private void HookUpEvents()
        {
            UnhookEvents();

            Loaded += WebViewerPageLoaded;
            Unloaded += WebViewerPageUnloaded;
            WebViewerPageBottomAppBar.AddressTextBox.KeyDown += OnAddressBarKeyDown;
            WebViewerPageBottomAppBar.AddressTextBox.KeyUp += OnAddressBarKeyUp;
            WebViewerPageBottomAppBar.AddressTextBox.GotFocus += OnAddressBarGotFocus;
            WebViewerPageBottomAppBar.AddressTextBox.LostFocus += OnAddressBarLostFocus;
            WebViewerPageBottomAppBar.AddressTextBox.TextChanged += OnAddressBarTextChanged;
            WebViewerPageBottomAppBar.NavigateBackButton.Click += OnBackButtonClick;
            WebViewerPageBottomAppBar.NavigateButton.Click += OnGoButtonClick;
            WebViewerPageBottomAppBar.NavigateForwardButton.Click += OnForwardButtonClick;
            WebViewerPageBottomAppBar.RefreshButton.Click += OnRefreshButtonClick;
            WebViewerPageBottomAppBar.SaveButton.Click += OnSaveButtonClick;
            WebViewerPageBottomAppBar.DeleteButton.Click += OnDeleteButtonClick;

            // The page itself is the browser's request handler; each IRequestHandler member at the
            // end of the class returns false or does nothing.
            WebView.RequestHandler = this;
            WebView.PropertyChanged += WebView_PropertyChanged;
            // Exposes the analytics logger to page scripts under the name that the adapter script
            // calls.
            WebView.RegisterJsObject("evvezoNativeLogger", WebAnalyticsLogger.Instance);
            WebView.KeyUp += WebView_KeyUp;
            // The handler removes itself after the first completed load.
            WebView.LoadCompleted += WebView_LoadCompleted_OneTimeResizeWindow;

            NavigationController.Instance.Navigating += NavWindowNavigating;
            NavigationController.Instance.Navigated += InstanceNavigated;
        }

        /// <summary>
        /// F5 reloads the page; holding Ctrl passes true to Reload, which bypasses the cache.
        /// </summary>
        private void WebView_KeyUp(object sender, KeyEventArgs keyEventArgs)
        {
            switch (keyEventArgs.Key)
            {
                case Key.F5:
                    this.WebView.Reload(Keyboard.Modifiers.HasFlag(ModifierKeys.Control));
                    break;
            }
        }

        /// <summary>
        /// Once the first load completes, moves the main window one unit right and straight back,
        /// leaving its position unchanged. The work is queued on the dispatcher, where the handler
        /// also unsubscribes itself so later loads skip it.
        /// </summary>
        private void WebView_LoadCompleted_OneTimeResizeWindow(object sender, LoadCompletedEventArgs url)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                this.WebView.LoadCompleted -= WebView_LoadCompleted_OneTimeResizeWindow;

                Application.Current.MainWindow.Left += 1.0;
                Application.Current.MainWindow.Left -= 1.0;
            }));
        }

        /// <summary>
        /// Removes each handler that HookUpEvents adds and detaches the request handler.
        /// </summary>
        private void UnhookEvents()
        {
            Loaded -= WebViewerPageLoaded;
            Unloaded -= WebViewerPageUnloaded;
            WebViewerPageBottomAppBar.AddressTextBox.KeyDown -= OnAddressBarKeyDown;
            WebViewerPageBottomAppBar.AddressTextBox.KeyUp -= OnAddressBarKeyUp;
            WebViewerPageBottomAppBar.AddressTextBox.GotFocus -= OnAddressBarGotFocus;
            WebViewerPageBottomAppBar.AddressTextBox.LostFocus -= OnAddressBarLostFocus;
            WebViewerPageBottomAppBar.AddressTextBox.TextChanged -= OnAddressBarTextChanged;
            WebViewerPageBottomAppBar.NavigateBackButton.Click -= OnBackButtonClick;
            WebViewerPageBottomAppBar.NavigateButton.Click -= OnGoButtonClick;
            WebViewerPageBottomAppBar.NavigateForwardButton.Click -= OnForwardButtonClick;
            WebViewerPageBottomAppBar.RefreshButton.Click -= OnRefreshButtonClick;
            WebViewerPageBottomAppBar.SaveButton.Click -= OnSaveButtonClick;
            WebViewerPageBottomAppBar.DeleteButton.Click -= OnDeleteButtonClick;

            WebView.RequestHandler = null;
            WebView.PropertyChanged -= WebView_PropertyChanged;
            WebView.KeyUp -= WebView_KeyUp;
            WebView.LoadCompleted -= WebView_LoadCompleted_OneTimeResizeWindow;

            NavigationController.Instance.Navigating -= NavWindowNavigating;
            NavigationController.Instance.Navigated -= InstanceNavigated;
        }

        /// <summary>
        /// Runs once. It unsubscribes itself, takes the view model from the navigation's extra data
        /// (null if that data is another type) and passes it to both app bars.
        /// </summary>
        private void InstanceNavigated(object sender, NavigationEventArgs e)
        {
            NavigationController.Instance.Navigated -= InstanceNavigated;
            ViewModel = e.ExtraData as WebViewerViewModel;
            WebViewerPageTopAppBar.ViewModel = ViewModel;
            WebViewerPageBottomAppBar.ViewModel = ViewModel;
        }

        /// <summary>
        /// Only a new navigation clears the shell's bars; back, forward and refresh navigations
        /// leave them in place.
        /// </summary>
        private void NavWindowNavigating(object sender, NavigatingCancelEventArgs e)
        {
            if (e.NavigationMode == NavigationMode.New)
            {
                ApplicationShell.Instance.MainWindow.ClearTopBar();
                ApplicationShell.Instance.MainWindow.ClearBottomBar();
            }
        }

        /// <summary>
        /// Accepts relative or absolute strings; a string that forms neither throws
        /// UriFormatException.
        /// </summary>
        private void NavigateTo(string uri)
        {
            NavigateTo(new Uri(uri, UriKind.RelativeOrAbsolute));
        }

        /// <summary>
        /// The returned task is not awaited; NavigateAsync writes the address into the box and
        /// starts the load.
        /// </summary>
        private void NavigateTo(Uri uri)
        {
            WebViewerPageBottomAppBar.RefreshButton.IsEnabled = true;
            WebViewerPageBottomAppBar.NavigateButton.IsEnabled = false;
            NavigateAsync(uri);
        }

        /// <summary>
        /// Shows the requested address in the box and hands it to the browser. The browser's later
        /// Address change replaces that text with the address it actually loaded.
        /// </summary>
        private async Task NavigateAsync(Uri uri)
        {
            WebViewerPageBottomAppBar.RefreshButton.IsEnabled = false;
            WebViewerPageBottomAppBar.NavigateButton.IsEnabled = false;
            WebViewerPageBottomAppBar.AddressTextBox.Text = uri.ToString();
            WebView.Load(uri.ToString());
        }

        private void Refresh()
        {
            WebView.Reload();
        }

        private void OnAddressBarKeyDown(object sender, KeyEventArgs e)
        {
            if (!ViewModel.IsEditAddressFeatureEnabled)
                return;

            if (e.Key == Key.Enter)
            {
                string uri = WebViewerPageBottomAppBar.AddressTextBox.Text;

                if (!uri.StartsWith("http") && !uri.Contains(":"))
                    uri = "http://" + uri;

                try
                {
                    // Focus moves off the box first, so OnAddressBarLostFocus restores the main
                    // button layout. A failure here is only logged, and navigation still proceeds.
                    WebViewerPageBottomAppBar.AddressTextBox.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                }
                catch (Exception ex)
                {
                    LoggerFactory.Logger.LogDebug(ex.ToString());
                }
                NavigateTo(uri);
            }
        }

        private void OnAddressBarKeyUp(object sender, KeyEventArgs keyEventArgs)
        {
            if (!ViewModel.IsEditAddressFeatureEnabled)
                return;
        }

        private void OnAddressBarGotFocus(object sender, RoutedEventArgs e)
        {
            if (!ViewModel.IsEditAddressFeatureEnabled)
                return;

            if (WebViewerPageBottomAppBar.AddressTextBox.Text.StartsWith("http://"))
                WebViewerPageBottomAppBar.AddressTextBox.Text = WebViewerPageBottomAppBar.AddressTextBox.Text.Substring(7);

            WebViewerPageBottomAppBar.NavigateBackButton.Visibility = Visibility.Collapsed;
            WebViewerPageBottomAppBar.BottomAppBarMainButtonContainer.Visibility = Visibility.Hidden;
            WebViewerPageBottomAppBar.BottomAppBarNavigateButtonContainer.Visibility = Visibility.Visible;

            WebViewerPageBottomAppBar.AddressTextBox.SelectAll();
        }

        /// <summary>
        /// Reverses the layout change made in OnAddressBarGotFocus.
        /// </summary>
        private void OnAddressBarLostFocus(object sender, RoutedEventArgs e)
        {
            if (!ViewModel.IsEditAddressFeatureEnabled)
                return;

            WebViewerPageBottomAppBar.NavigateBackButton.Visibility = Visibility.Visible;
            WebViewerPageBottomAppBar.BottomAppBarMainButtonContainer.Visibility = Visibility.Visible;
            WebViewerPageBottomAppBar.BottomAppBarNavigateButtonContainer.Visibility = Visibility.Collapsed;
        }

        private void OnAddressBarTextChanged(object sender, TextChangedEventArgs e)
        {
            if (!ViewModel.IsEditAddressFeatureEnabled)
                return;

            // Go is usable only while the box holds text; empty text disables it.
            WebViewerPageBottomAppBar.NavigateButton.IsEnabled = WebViewerPageBottomAppBar.AddressTextBox.Text.Length > 0;
        }

        /// <summary>
        /// Does nothing unless the view model allows going back and the browser has history. The
        /// buttons are refreshed at once, and again when the load state changes.
        /// </summary>
        private void OnBackButtonClick(object sender, RoutedEventArgs e)
        {
            if (!ViewModel.IsNavigateBackFeatureEnabled)
                return;

            if (!WebView.CanGoBack)
                return;

            WebView.Back();
            UpdateBackStackKeys();
        }

        /// <summary>
        /// Uses the same gating as going back, with the forward flag and forward history.
        /// </summary>
        private void OnForwardButtonClick(object sender, RoutedEventArgs e)
        {
            if (!ViewModel.IsNavigateForwardFeatureEnabled)
                return;

            if (!WebView.CanGoForward)
                return;

            WebView.Forward();
            UpdateBackStackKeys();
        }

        private void OnGoButtonClick(object sender, RoutedEventArgs e)
        {
            if (!ViewModel.IsNavigateFeatureEnabled)
                return;

            string uri = WebViewerPageBottomAppBar.AddressTextBox.Text;

            if (!uri.StartsWith("http") && !uri.Contains(":"))
                uri = "http://" + uri;

            NavigateTo(uri);
        }

        private void OnRefreshButtonClick(object sender, RoutedEventArgs e)
        {
            if (!ViewModel.IsRefreshFeatureEnabled)
                return;

            Refresh();
        }

        /// <summary>
        /// Runs the view model's command, then re-reads CanExecute so that Save and Delete reflect
        /// the new state; Delete uses the same refresh.
        /// </summary>
        private void OnSaveButtonClick(object sender, RoutedEventArgs e)
        {
            ViewModel.SaveCommand.Execute(null);
            UpdateInteractionButtonStates();
        }

        private void OnDeleteButtonClick(object sender, RoutedEventArgs e)
        {
            ViewModel.DeleteCommand.Execute(null);
            UpdateInteractionButtonStates();
        }

        /// <summary>
        /// Back and Forward follow the browser's history; Go is disabled and Refresh enabled after
        /// every history or load change.
        /// </summary>
        private void UpdateBackStackKeys()
        {
            WebViewerPageBottomAppBar.NavigateBackButton.IsEnabled = WebView.CanGoBack;
            WebViewerPageBottomAppBar.NavigateForwardButton.IsEnabled = WebView.CanGoForward;
            WebViewerPageBottomAppBar.NavigateButton.IsEnabled = false;
            WebViewerPageBottomAppBar.RefreshButton.IsEnabled = true;
        }

        /// <summary>
        /// Enables each button from its command's CanExecute.
        /// </summary>
        private void UpdateInteractionButtonStates()
        {
            WebViewerPageBottomAppBar.SaveButton.SetValue(IsEnabledProperty, ViewModel.SaveCommand.CanExecute(null));
            WebViewerPageBottomAppBar.DeleteButton.SetValue(IsEnabledProperty, ViewModel.DeleteCommand.CanExecute(null));
        }
        
        private void OnLoadCompleted()
        {
            UpdateBackStackKeys();
            UpdateInteractionButtonStates();
        }

        /// <summary>
        /// Handles the browser's property notifications by queuing work on the page dispatcher,
        /// where the view model and controls are updated. Property names with no case here are only
        /// logged.
        /// </summary>
        private void WebView_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "IsBrowserInitialized":
                    // The first navigation waits for this notification, then goes to the view
                    // model's address after PrepareUri has added any parameters.
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        NavigateTo(PrepareUri(ViewModel.Uri));
                    }));
                    break;
                case "Title":
                    Dispatcher.BeginInvoke(new Action(() =>
                                       {
                                           // The subtitle follows the page title when none was set
                                           // or when it is marked dynamic; a fixed subtitle stays.
                                           ViewModel.UriTitle = WebView.Title;
                                           if (String.IsNullOrEmpty(ViewModel.Subtitle) || ViewModel.IsSubtitleDynamic)
                                               ViewModel.Subtitle = WebView.Title;
                                       }));
                    break;
                case "Address":
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        string address = WebView.Address;
                        // The view model keeps the normalized absolute form of the address, while
                        // the box shows the browser's string as is.
                        var uri = new Uri(address);
                        ViewModel.Uri = uri.AbsoluteUri;
                        if (WebViewerPageBottomAppBar.AddressTextBox != null) WebViewerPageBottomAppBar.AddressTextBox.Text = address;
                    }));
                    break;
                case "IsLoading":
                    Dispatcher.BeginInvoke(new Action(() =>
                                       {
                                           // Every load start re-injects the page scripts, because
                                           // each new document starts without them; every finish
                                           // refreshes all button states.
                                           ViewModel.IsBusy = WebView.IsLoading;
                                           UpdateBackStackKeys();
                                           if (WebView.IsLoading)
                                           {
                                               InitializeScriptNotifications();
                                           }
                                           else
                                           {
                                               OnLoadCompleted();
                                               LoggerFactory.Logger.LogDebug("WebView-LoadCompleted: " + WebView.Address);
                                           }
                                       }));
                    break;
                default:
                    LoggerFactory.Logger.LogInfo("WebView-PropertyChanged(): " + e.PropertyName);
                    break;
            }
        }

        /// <summary>
        /// Appends the identity values as query parameters for matching hosts, skipping names
        /// already present. For a matching address ending in "?x-token=abc", the query splits into
        /// "x-token=abc", so "x-token" is excluded and the other four entries are added after
        /// "&amp;" in dictionary order. Without a query the list starts with "?". If every name is
        /// already present, the address is returned unchanged.
        /// </summary>
        private string PrepareUri(string uri)
        {
            if (!ShouldInjectGetParameters(uri))
                return uri;

            var crtUri = new Uri(uri);
            // Splitting also on "%26", and below on "%3D", treats encoded separators as real ones
            // when collecting parameter names.
            var crtUriQueryParams = crtUri.Query.Split(new[] { "?", "&", "%26" }, StringSplitOptions.RemoveEmptyEntries);
            var reqParams = from p in crtUriQueryParams
                            select p.Split(new[] { "=", "%3D" }, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault();
            var requestQueryParams = reqParams.Where(p => !String.IsNullOrEmpty(p)).ToList();

            var headers = string.Join("&", AdditionalHeaders
                                               .Where(h => !requestQueryParams.Contains(h.Key))
                                               .Select(h => string.Format("{0}={1}", h.Key, h.Value)));

            if (string.IsNullOrEmpty(headers))
                return uri;

            var template = uri.Contains("?") ? "{0}&{1}" : "{0}?{1}";
            var result = string.Format(template, uri, headers);
            return result;
        }

        /// <summary>
        /// Runs at the start of every load. The two behavior scripts go to every page; the
        /// analytics adapter goes only to hosts that pass ShouldInjectScripts.
        /// </summary>
        private void InitializeScriptNotifications()
        {
            WebView.ExecuteScript(JavaScriptOverrideWindowOpenScript);
            WebView.ExecuteScript(JavaScriptRemoveTargetsScript);
            if (ShouldInjectScripts(WebView.Address))
            {
                WebView.EvaluateScript(JavaScriptAnalyticsAdapterScript);
            }
        }

        /// <summary>
        /// True for a matching host, or when the view model marks the resource as second-party. The
        /// address must be absolute, otherwise the Uri constructor throws.
        /// </summary>
        private bool ShouldInjectScripts(string url)
        {
            var uri = new Uri(url);
            var isEvvezoDomain = RegexMatchingEvvezoComDomains.IsMatch(uri.Host);
            var isUserAgreementMagazine = ViewModel.IsSecondPartyResource;
            return isEvvezoDomain || isUserAgreementMagazine;
        }

        /// <summary>
        /// Relative addresses have no host, so they never receive parameters.
        /// </summary>
        private bool ShouldInjectGetParameters(string url)
        {
            var uri = new Uri(url, UriKind.RelativeOrAbsolute);
            if (uri.IsAbsoluteUri)
            {
                var isEvvezoDomain = RegexMatchingEvvezoComDomains.IsMatch(uri.Host);
                return isEvvezoDomain;
            }
            return false;
        }

        #region IRequestHandler

        /// <summary>
        /// Returning false from each member leaves browsing, resource loading, authentication and
        /// downloads to the browser's default handling.
        /// </summary>
        bool IRequestHandler.OnBeforeBrowse(IWebBrowser browser, IRequest request, NavigationType naigationvType, bool isRedirect)
        {
            return false;
        }

        bool IRequestHandler.OnBeforeResourceLoad(IWebBrowser browser, IRequestResponse requestResponse)
        {
            return false;
        }

        bool IRequestHandler.GetAuthCredentials(IWebBrowser browser, bool isProxy, string host, int port, string realm, string scheme, ref string username, ref string password)
        {
            return false;
        }

        bool IRequestHandler.GetDownloadHandler(IWebBrowser browser, string mimeType, string fileName, long contentLength, ref IDownloadHandler handler)
        {
            return false;
        }

        /// <summary>
        /// Responses are not inspected.
        /// </summary>
        void IRequestHandler.OnResourceResponse(IWebBrowser browser, string url, int status, string statusText, string mimeType, System.Net.WebHeaderCollection headers)
        {
        }

        #endregion IRequestHandler
    }
}

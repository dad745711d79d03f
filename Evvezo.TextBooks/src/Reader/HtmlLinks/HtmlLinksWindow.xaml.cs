/*
 * Shows web pages, embedded video clips and an about page in a popup over the main window. Most
 * content goes to a Chromium view (webView); .swf files and URLs containing "windowsTerms" go to a
 * second view (webViewIE). Callers may set the preferred size and link data, then call Show,
 * ShowWebVideo or ShowAboutBox. Each of these sizes and centers the window against the main window
 * and picks the visible view. If the Chromium view is not yet initialized, the target is parked in
 * Address or _htmlToLoad, and ModelPropertyChanged loads it when IsBrowserInitialized changes. As
 * the request handler, the window adds the constructor's app headers to resource requests that
 * lack them. Closing normally hides and blanks the window instead of destroying it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AppResources;
using AppResources.Localized;
using CefSharp;
using CefSharp.Wpf;
using System.Net;
using Misc;

namespace Evvezo.TextBooks.Reader.HtmlLinks
{
    /// <summary>
    /// Interaction logic for HtmlLinksWindow.xaml
    /// </summary>
    public partial class HtmlLinksWindow : Window, INotifyPropertyChanged, IRequestHandler , ICookieVisitor, IDisposable
    {
        /// <summary>
        /// Show resets TopBarHeight to this value on every call.
        /// </summary>
        private const int DefaultTopBarHeight = 50; 
        #region Properties

        /// <summary>
        /// The constructor sets this to true, so OnClosing cancels the close and hides the window,
        /// which keeps the instance reusable.
        /// </summary>
        public bool HideOnClose { get; set; }
        private int _topBarHeight = DefaultTopBarHeight;

        /// <summary>
        /// Backs AddButtonVisble; collapsed by default. ShowWebVideo collapses it and Show sets it
        /// from its addButtonVisible argument.
        /// </summary>
        private Visibility _addButtonVisible = Visibility.Collapsed;

        public void SetTitle(string title)
        {
            Title = title;
        }

        public void SetIsLoading(bool is_loading)
        {
        }

        public void ExecuteScript(string script)
        {
            webView.ExecuteScript(script);
        }

        public object EvaluateScript(string script)
        {
            return webView.EvaluateScript(script);
        }

        /// <summary>
        /// Handles Chromium view property changes. On initialization it loads what was queued
        /// earlier: the groups URL replaces a course-manager address, the about page gets version
        /// and build values, any other address is reloaded, otherwise pending HTML from
        /// _htmlToLoad, otherwise blank HTML. Button updates are queued to the dispatcher rather
        /// than run inside the notification.
        /// </summary>
        void ModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "IsBrowserInitialized":
                    if (webView.IsBrowserInitialized)
                    {
                        if (webView.Address != null && webView.Address.EndsWith(@"/account/courseManager"))
                        {
                            webView.Load(AppResourceManager.Instance.GroupsURL);
                        }
                        else if (webView.Address != null && webView.Address.EndsWith("aboutEvvezo.html"))
                        {
                            // Writes the app version and build number into the about page's
                            // "version" and "build" elements instead of reloading the address.
                            string script = "eval((function(){ document.getElementById('version').innerHTML = '" + AppResources.AppResourceManager.Instance.AppVersion + "'; document.getElementById('build').innerHTML = '" + AppResources.AppResourceManager.Instance.BuildNumber + "';})());";
                            webView.ExecuteScript(script);
                        }
                        else if (!string.IsNullOrEmpty(webView.Address))
                        {
                            webView.Load(webView.Address);
                        }
                        else if (!string.IsNullOrEmpty(_htmlToLoad))
                        {
                            webView.LoadHtml(_htmlToLoad);
                            // Cleared so the pending HTML is consumed only once.
                            _htmlToLoad = string.Empty;
                        }
                        else
                        {
                            webView.LoadHtml(_emptyHtml);
                        }

                        // Queued so the back button reflects the history once the queued load has
                        // started.
                        Dispatcher.BeginInvoke(new Action(SetBackButtonStatus));
                    }

                    break;
                case "IsLoading":
                    // Captured now so the queued action uses the value seen at notification time.
                    var isLoading = webView.IsLoading;
                    Dispatcher.BeginInvoke(new Action(() => SetIsLoading(isLoading)));
                    break;
                case "CanGoBack":
                    Dispatcher.BeginInvoke(new Action(SetBackButtonStatus));
                    break;
                default:
                    // Other property names are only logged.
                    LoggerFactory.Logger.LogDebug("WebView-PropertyChanged(): " + e.PropertyName);
                    break;
            }
        }

        /// <summary>
        /// Raises PropertyChanged so bindings on the top bar update.
        /// </summary>
        public int TopBarHeight
        {
            get { return _topBarHeight; }
            set { _topBarHeight = value; OnPropertyChanged("TopBarHeight"); }
        }

        public Visibility AddButtonVisble
        {
            get { return _addButtonVisible; }
            set { _addButtonVisible = value; OnPropertyChanged("AddButtonVisble"); }
        }

        /// <summary>
        /// BtnSaveAction adds links through this provider; when it is null, saving only hides the
        /// window and raises RefreshSmartLinks.
        /// </summary>
        public SmartLinks.SmartLinksDataProvider SLProvider
        {
            get;
            set;
        }

        /// <summary>
        /// BtnSaveAction reads Term and Frame from this whenever it adds a link, so it must be set
        /// together with SLProvider.
        /// </summary>
        public SmartLinks.ActiveLinkedRegionInfo LinkInfo
        {
            get;
            set;
        }

        /// <summary>
        /// Optional upper bound on the width; ComputeWidth uses the smaller of this and the main
        /// window width minus 100. HideIt resets it to null.
        /// </summary>
        public double? PreferredWidth
        {
            get;
            set;
        }

        /// <summary>
        /// Optional upper bound on the height, applied by ComputeHeight and reset by HideIt in the
        /// same way as PreferredWidth.
        /// </summary>
        public double? PreferredHeight
        {
            get;
            set;
        }

        #endregion

        /// <summary>
        /// Minimal page used to blank the views on hide and when the browser initializes with
        /// nothing queued.
        /// </summary>
        private string _emptyHtml = "<html></html>";

        #region Constructor
        /// <summary>
        /// The headers gathered here are added to requests by OnBeforeResourceLoad. Registering as
        /// RequestHandler and subscribing to PropertyChanged makes header injection and deferred
        /// loads possible; Dispose undoes both.
        /// </summary>
        public HtmlLinksWindow()
        {

            InitializeComponent();
            HideOnClose = true;
            // Disabled until the Chromium view has history to go back to.
            btnBack.IsEnabled = false;
            _additionalHeaders.Add("x-knoapp", AppResources.AppResourceManager.Instance.EvvezoApp);
            _additionalHeaders.Add("x-knoappversion", AppResources.AppResourceManager.Instance.AppVersionNumber);
            // Sends the two-letter UI language code, such as "en".
            _additionalHeaders.Add("x-knolang", System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);

            webView.RequestHandler = this;
            webView.PropertyChanged += ModelPropertyChanged;
            webView.ConsoleMessage += web_view_ConsoleMessage;

            this.KeyUp += HtmlLinksWindow_KeyUp;
        }

        private void web_view_ConsoleMessage(object sender, ConsoleMessageEventArgs e)
        {
            // Every browser console message is logged at error level, whatever its kind.
            LoggerFactory.Logger.LogError("Line#:" + e.Line + "Message: " + e.Message + "Stack:" + e.Source);
        }

        private void HtmlLinksWindow_KeyUp(object sender, KeyEventArgs e)
        {
            // Escape hides the window like the close button and marks the key handled.
            if (e.Key == Key.Escape)
            {
                HideIt();
                e.Handled = true;
            }
        }
        #endregion

        /// <summary>
        /// Sizes the popup to the main window minus 100 per dimension, capped by the preferred
        /// size, then centers it on the main window's size. Example: main window 1200x800 with
        /// PreferredWidth 600 gives Width min(600,1100)=600, Height 700, Left (1200-600)/2=300 and
        /// Top (800-700)/2=50. Exceptions are logged and swallowed.
        /// </summary>
        public void ResetHtmlPopupPosition()
        {
            try
            {
                var mainWindow = Application.Current.MainWindow;
                var desiredWidth = mainWindow.ActualWidth - 100;
                var desiredHeight = mainWindow.ActualHeight - 100;
                Width = ComputeWidth(desiredWidth);
                Height = ComputeHeight(desiredHeight);
                var left = (mainWindow.ActualWidth - Width) / 2;
                var top = (mainWindow.ActualHeight - Height) / 2;
                Top = top;
                Left = left;
            }
            catch (Exception ex)
            {
                LoggerFactory.Logger.LogError(string.Format("Error while trying to recompute html links window position:{0}", ex));
            }
        }

        /// <summary>
        /// Without PreferredHeight the full desired height is used; otherwise the smaller of the
        /// two.
        /// </summary>
        private double ComputeHeight(double desiredHeight)
        {
            if (PreferredHeight.HasValue)
            {
                return Math.Min(PreferredHeight.Value, desiredHeight);
            }
            return desiredHeight;
        }

        /// <summary>
        /// Without PreferredWidth the full desired width is used; otherwise the smaller of the two.
        /// </summary>
        private double ComputeWidth(double desiredWidth)
        {
            if (PreferredWidth.HasValue)
            {
                return Math.Min(PreferredWidth.Value, desiredWidth);
            }
            return desiredWidth;
        }

        #region Public Methods

        /// <summary>
        /// Performs the same size-and-center computation as ResetHtmlPopupPosition, but without the
        /// try/catch, so any exception reaches the caller.
        /// </summary>
        public void CenterWindowForVideo()
        {
            var mainWindow = Application.Current.MainWindow;
            var desiredWidth = mainWindow.ActualWidth - 100;
            var desiredHeight = mainWindow.ActualHeight - 100;
            Width = ComputeWidth(desiredWidth);
            Height = ComputeHeight(desiredHeight);
            var left = (mainWindow.ActualWidth - Width) / 2;
            var top = (mainWindow.ActualHeight - Height) / 2;
            Top = top;
            Left = left;
        }

        /// <summary>
        /// Navigates back only when the Chromium view has history.
        /// </summary>
        private void BtnHtmlLinkGoBack(object sender, RoutedEventArgs e)
        {
            if (webView.CanGoBack)
            {
                webView.Back();    
            }
        }

        /// <summary>
        /// Visibility follows the argument, but the enabled state always follows CanGoBack.
        /// </summary>
        public void DisplayBackButton(bool show)
        {
            btnBack.Visibility = (show) ? Visibility.Visible : Visibility.Collapsed;
            btnBack.IsEnabled = webView.CanGoBack;
        }
        private void btnHtmlLinkClose(object sender, RoutedEventArgs e)
        {
            HideIt();
        }

        /// <summary>
        /// The Chromium view is blanked only once it is initialized; the other view is always
        /// blanked. Preferred sizes are cleared after hiding, so the next showing falls back to
        /// main-window-based sizing unless a caller sets them again.
        /// </summary>
        public void HideIt()
        {
            if (webView.IsBrowserInitialized)
            {
                webView.LoadHtml(_emptyHtml);
            }
            webViewIE.NavigateToString(_emptyHtml);
            Hide();

            PreferredHeight = null;PreferredWidth = null;
        }

        /// <summary>
        /// When HideOnClose is true, the close is cancelled and the window is hidden;
        /// base.OnClosing still runs with Cancel already set.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            if (HideOnClose)
            {
                e.Cancel = true;
                HideIt();
            }
            base.OnClosing(e);
        }

        /// <summary>
        /// Disables the button, then on a later dispatcher pass reads the current page title and
        /// address and re-enables it. A link is added only when the provider, title and address all
        /// exist; the address must form an absolute Uri. The window is then hidden and
        /// RefreshSmartLinks is raised, even if no link was added.
        /// </summary>
        private void BtnSaveAction(object sender, RoutedEventArgs e)
        {
            (sender as Button).IsEnabled = false;
            Dispatcher.InvokeAsync(() =>
            {
                string title = webView.Title;
                string url = webView.Address;
                (sender as Button).IsEnabled = true;

                if (SLProvider != null && !string.IsNullOrEmpty(title) && !string.IsNullOrEmpty(url))
                    SLProvider.AddPageLink(title, new Uri(url), LinkInfo.Term, LinkInfo.Frame);

                btnHtmlLinkClose(null, null);

                OnSmartLinkRefresh();
            });
        }
        #endregion
        /// <summary>
        /// Builds a margin-free page whose iframe fills the window with the embedded clip; the clip
        /// id is HTML-encoded before insertion.
        /// </summary>
        string YoutubeHTMLForClipId(string clipId)
        {
            return "<html><style type=\"text/css\">body { margin: 0; padding: 0;}</style><body scroll=no><iframe src=\"http://www.youtube.com/embed/" + WebUtility.HtmlEncode(clipId) + "?feature=player_detailpage\"width=\"100%\" height=\"100%\" frameborder=\"0\" webkitAllowFullScreen mozallowfullscreen allowFullScreen></iframe></body></html>";
        }

        /// <summary>
        /// Builds the same full-window iframe page for a Vimeo player clip, with the id
        /// HTML-encoded.
        /// </summary>
        string VimeoHTMLForClipId(string clipId)
        {
            return
                "<html><style type=\"text/css\">body { margin: 0; padding: 0;}</style><body scroll=no><iframe src=\"http://player.vimeo.com/video/"
                + WebUtility.HtmlEncode(clipId) +
                "\" width=\"100%\" height=\"100%\" frameborder=\"0\" webkitAllowFullScreen mozallowfullscreen allowFullScreen></iframe></body></html>";
        }
      
        /// <summary>
        /// Chooses the content by substring match on the URI. YouTube with a query takes the first
        /// parameter starting with "v=": "?v=abc&amp;t=5" splits into "v=abc" and "t=5", giving
        /// "abc". First throws if no parameter starts that way. YouTube without a query, and Vimeo,
        /// take the last path segment; other URLs are wrapped in an iframe. The window is shown
        /// modelessly.
        /// </summary>
        public void ShowWebVideo(Uri uri)
        {
            var htmlStr = "";

            // Runs before the connection check, so the window is resized even when it then returns
            // without showing.
            ResetHtmlPopupPosition();

            var isFlashVideo = false;
            if (uri.AbsoluteUri.IndexOf("youtube.com", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                var query = uri.Query;
                var queryParams = query.Split(new[] { "?", "&" }, StringSplitOptions.RemoveEmptyEntries);

                if (queryParams.Any())
                {
                    // The match is case-insensitive but must sit at the start of a parameter, so
                    // "xv=1" is skipped.
                    var clipId = queryParams.First(x => x.IndexOf("v=", StringComparison.OrdinalIgnoreCase) == 0);
                    clipId = clipId.Substring("v=".Length);

                    htmlStr = YoutubeHTMLForClipId(clipId); 
                }
                else
                {
                    var localPath = uri.AbsoluteUri;
                    var localParams = localPath.Split(new[] { "/" }, StringSplitOptions.RemoveEmptyEntries);
                    // Uses the last segment of the full absolute URI, for example "abc" from a
                    // ".../embed/abc" path.
                    var clipId = localParams.Last();
                    htmlStr = YoutubeHTMLForClipId(clipId);
                }
            }
            else if (uri.AbsoluteUri.IndexOf("vimeo.com", StringComparison.OrdinalIgnoreCase) >= 0)
            {

                var localPath = uri.LocalPath;
                var localParams = localPath.Split(new[] { "/" }, StringSplitOptions.RemoveEmptyEntries);
                // Uses the last segment of LocalPath, for example "12345" from "/12345".
                var clipId = localParams.Last();

                htmlStr = VimeoHTMLForClipId(clipId);
            }
            else if (uri.AbsoluteUri.IndexOf(".swf", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                // For .swf, htmlStr holds the raw URL rather than HTML; the other view navigates
                // to it.
                htmlStr = uri.AbsoluteUri;
                isFlashVideo = true;
            }
            else
            {
                htmlStr = "<html><style type=\"text/css\">body { margin: 0; padding: 0;}</style><body scroll=no><iframe src=\"" + WebUtility.HtmlEncode(uri.AbsoluteUri) + "\" width=\"100%\" height=\"100%\" frameborder=\"0\" webkitAllowFullScreen mozallowfullscreen allowFullScreen></iframe></body></html>";
            }

            AddButtonVisble = Visibility.Collapsed;

            var shell = (ApplicationShell)Application.Current;
            // Offline: shows a toast and returns without showing the window.
            if (!shell.InternetConnectionAvailable)
            {
                ToastHelper.DisplayTextToastWithHeaderAndBody(Strings.ErrorTitle_InternetRequired, Strings.ErrorMessage_InternetRequired);

                return;
            }

            CenterWindowForVideo();

            if (!isFlashVideo)
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    ToggleWebViewVisibility();
                    if (webView.IsBrowserInitialized)
                    {
                        webView.LoadHtml(htmlStr);
                        
                    }
                    else
                    {
                        // Parked until ModelPropertyChanged sees the browser initialize and loads
                        // it.
                        _htmlToLoad = htmlStr;
                    }

                }), System.Windows.Threading.DispatcherPriority.Normal);
            }
            else
            {
                ToggleWebViewIEVisibility();
                webViewIE.Navigate(new Uri(htmlStr));
            }

            // Modeless here, unlike Show(Uri) and ShowAboutBox, which use ShowDialog.
            Show();
        }

        /// <summary>
        /// Hidden rather than Collapsed, so both views keep their layout space and only one is
        /// seen.
        /// </summary>
        void ToggleWebViewIEVisibility()
        {
            webView.Visibility = Visibility.Hidden;
            webViewIE.Visibility = Visibility.Visible;
        }

        void ToggleWebViewVisibility()
        {
            webView.Visibility = Visibility.Visible;
            webViewIE.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// HTML waiting for the Chromium view to initialize; cleared once loaded.
        /// </summary>
        private string _htmlToLoad = string.Empty;
        /// <summary>
        /// Headers added to each request unless the request already carries the same key.
        /// </summary>
        private Dictionary<string, string> _additionalHeaders = new Dictionary<string, string>();

        /// <summary>
        /// Modal page display. The connection check is skipped for local URLs. URLs containing
        /// "windowsTerms" or ".swf" go to the other view with the back button hidden. All others
        /// load in the Chromium view, whose history is cleared right after the load starts. Before
        /// initialization, Address is set instead.
        /// </summary>
        public void Show(Uri uri, bool localUrl = false, bool addButtonVisible = false)
        {
            ToggleWebViewVisibility();
            TopBarHeight = DefaultTopBarHeight;

            var shell = (ApplicationShell)Application.Current;
            if (localUrl == false && !shell.InternetConnectionAvailable)
            {
                ToastHelper.DisplayTextToastWithHeaderAndBody(Strings.ErrorTitle_InternetRequired, Strings.ErrorMessage_InternetRequired);

                return;
            }

            ResetHtmlPopupPosition();

            AddButtonVisble = addButtonVisible ? Visibility.Visible : Visibility.Collapsed;

            if ((uri.AbsoluteUri.IndexOf("windowsTerms", StringComparison.OrdinalIgnoreCase) >= 0)
                || (uri.AbsoluteUri.IndexOf(".swf", StringComparison.OrdinalIgnoreCase) >= 0))
            {
                CenterWindowForVideo();

                ToggleWebViewIEVisibility();
                
                btnBack.Visibility = Visibility.Collapsed;
                btnBack.IsEnabled = false;
                webViewIE.Navigate(new Uri(uri.AbsoluteUri));
            }
            else
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (webView.IsBrowserInitialized)
                    {
                        webView.Load(uri.AbsoluteUri);
                        webView.ClearHistory();
                    }
                    else
                    {
                        webView.Address = uri.AbsoluteUri;
                    }

                }), System.Windows.Threading.DispatcherPriority.Normal);
            }

            // ShowDialog pumps messages while modal, so the action queued above still runs; the
            // call returns when the window is hidden or closed.
            ShowDialog();
        }

        /// <summary>
        /// Shows and enables the back button only when the Chromium view can go back.
        /// </summary>
        private void SetBackButtonStatus()
        {
            btnBack.Visibility = webView.CanGoBack ? Visibility.Visible : Visibility.Collapsed;
            btnBack.IsEnabled = webView.CanGoBack;
        }

        /// <summary>
        /// Loads into the Chromium view with no connection check and no view toggle. The version
        /// script in ModelPropertyChanged runs only on the initialization path, when the address
        /// ends with "aboutEvvezo.html".
        /// </summary>
        public void ShowAboutBox(Uri uri)
        {
            ResetHtmlPopupPosition();

            if (webView.IsBrowserInitialized)
            {
                webView.Load(uri.AbsoluteUri);
            }
            else
            {
                webView.Address = uri.AbsoluteUri;
            }

            ShowDialog();
        }


        #region Property Changed

        //
        // PropertyChanged implementation
        //

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The handler is copied to a local before the null check and call. ArgumentException from
        /// subscribers is logged; other exceptions propagate.
        /// </summary>
        void OnPropertyChanged(string info)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                try
                {
                    handler(this, new PropertyChangedEventArgs(info));
                }
                catch (System.ArgumentException exPropertyChanged)
                {
                    LoggerFactory.Logger.LogError(exPropertyChanged);
                }
            }
        }
        #endregion //Property Changed Implementation

        #region RefreshSmartLinks
        public event EventHandler RefreshSmartLinks;

        /// <summary>
        /// ArgumentException from subscribers is swallowed without logging; other exceptions
        /// propagate.
        /// </summary>
        void OnSmartLinkRefresh()
        {
            EventHandler handler = this.RefreshSmartLinks;
            if (handler != null)
            {
                try
                {
                    handler.Invoke(this, EventArgs.Empty);
                }
                catch (ArgumentException)
                {

                }
            }
        }
        #endregion


        #region IRequestHandler Implementation
        /// <summary>
        /// Returning false lets every navigation proceed.
        /// </summary>
        bool IRequestHandler.OnBeforeBrowse(IWebBrowser browser, IRequest request, NavigationType naigationvType, bool isRedirect)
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
        /// Merges the app headers into the request, with headers already present taking precedence.
        /// Requests whose URL starts with the groups URL also get token and email headers, but only
        /// when both stored settings are non-empty. Returning false lets the request continue.
        /// </summary>
        bool IRequestHandler.OnBeforeResourceLoad(IWebBrowser browser, IRequestResponse requestResponse)
        {
            var request = requestResponse.Request;
            var headers = request.GetHeaders() ?? new Dictionary<string, string>();

            foreach (var pair in _additionalHeaders)
            {
                if (!headers.ContainsKey(pair.Key))
                {
                    headers.Add(pair.Key, pair.Value);
                }
            }

            if (!string.IsNullOrEmpty(request.Url) && request.Url.StartsWith(AppResourceManager.Instance.GroupsURL))
            {
                // add Oauth header
                var oauthToken = CommonSettings.Instance.GetAppDataSettingsValue("OathTokenKey", true) as string;
                var email = CommonSettings.Instance.GetAppDataSettingsValue("UserEmailKey", true) as string;
                if (!string.IsNullOrEmpty(oauthToken) && !string.IsNullOrEmpty(email))
                {
                    headers.Add("x-token", oauthToken);
                    headers.Add("x-email", email);
                }
            }

            // Writes the merged header set back to the request.
            request.SetHeaders(headers);

            return false;
        }
        void IRequestHandler.OnResourceResponse(IWebBrowser browser, string url, int status, string statusText, string mimeType, WebHeaderCollection headers)
        {

        }
        #endregion

        #region ICookieVisitor implementation
        /// <summary>
        /// Writes each visited cookie's index and name to the console. It returns true to keep
        /// visiting and leaves deleteCookie unchanged.
        /// </summary>
        bool ICookieVisitor.Visit(System.Net.Cookie cookie, int count, int total, ref bool deleteCookie)
        {
            Console.WriteLine("Cookie #{0}: {1}", count, cookie.Name);
            return true;
        }
        #endregion

        #region IDisposable Members
        /// <summary>
        /// Releases both views, then suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);

            // Keep the CLR from uneccessarily calling the finalizer when this object
            // has already been finalized.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Views are released only when disposing is true, so the finalizer path does nothing. The
        /// handler and event subscriptions are detached before the Chromium view is disposed.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (webView != null)
                {
                    webView.RequestHandler = null;

                    webView.PropertyChanged -= ModelPropertyChanged;
                    webView.ConsoleMessage -= web_view_ConsoleMessage;
                    webView.LoadHandler = null;
                    webView.Dispose();
                }

                if (webViewIE != null)
                {
                    webViewIE.Dispose();
                }
            }
        }

        ~HtmlLinksWindow()
        {
            Dispose(false);
        }
        #endregion

        private void htmlLinkGrid_MouseDown_1(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Sets the enabled state directly; SetBackButtonStatus overwrites it on the next CanGoBack
        /// or initialization notification.
        /// </summary>
        public void SetGoBackEnabled(bool enabled)
        {
            btnBack.IsEnabled = enabled;
        }

        private void HtmlLinksWindow_OnDeactivated(object sender, EventArgs e)
        {
        }
    }
}

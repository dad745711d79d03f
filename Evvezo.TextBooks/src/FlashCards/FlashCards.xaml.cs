/*
 * A WPF page that shows a local flashcards HTML app in a CefSharp WebView and wires it to the
 * reader's top and bottom app bars. The constructor subscribes to NavigationController.Navigated,
 * which stores the FlashCardsNavigationData and hands its model to the singleton view model.
 * Loaded then relies on that data to check the licence, attach the shared browser, build both
 * bars, register the JavaScript bridge object, and load the chapter URL. The WebView, the bridge
 * object and its registration flag are static, so they are shared by every page instance. Handlers
 * are therefore removed before being re-added, and Unloaded detaches and blanks the browser.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Windows.Threading;
using CefSharp;
using CefSharp.Wpf;
using DataViewModel;
using DataViewModel.Model;
using Evvezo.Analytics;
using Evvezo.DataAccess.BookReader;
using Evvezo.TextBooks.Common.Model;
using Evvezo.TextBooks.Controls;
using Evvezo.TextBooks.Drm;
using Evvezo.TextBooks.FlashCards;
using Evvezo.TextBooks.Helpers;
using Evvezo.TextBooks.Reader;
using Misc;


namespace Evvezo.TextBooks.FlashCards
{
    /// <summary>
    /// Serves HTML text held in memory, looked up by the last path segment of the requested URL.
    /// </summary>
    class SchemeHandler : ISchemeHandler
    {
        IDictionary<string, string> resources;

        public SchemeHandler()
        {
            resources = new Dictionary<string, string>();
        }

        public bool ProcessRequest(IRequest request, ref string mimeType, ref Stream stream)
        {
            var url = new Uri(request.Url);
            var resourceName = url.Segments[url.Segments.Length - 1];

            string content;

            // A missing key or an empty value returns false, so this handler does not answer the
            // request.
            if (resources.TryGetValue(resourceName, out content) && !string.IsNullOrEmpty(content))
            {
                // The content is sent as UTF-8 and always labelled text/html, whatever the
                // requested file's extension.
                var bytes = System.Text.Encoding.UTF8.GetBytes(content);
                stream = new MemoryStream(bytes);
                mimeType = "text/html";
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// The object exposed to the page as webGlobalObject: script calls notify, and the delegate
    /// answers through a named JavaScript callback.
    /// </summary>
    class BridgeResponse
    {
        public string Callback { set; get; }
        public string Response { set; get; }
        public Action<string> ExecuteOnNotify { set; get; }

        /// <summary>
        /// Wrapper around the ExecuteOnNotify delegate
        /// </summary>
        /// <note>
        /// See JavascriptObject.cs -- the notify() method is special and 
        /// can only be created by using the JavascriptObject interface.
        /// </note>
        /// <param name="param"></param>
        public void notify(string param)
        {
            // Exceptions from the delegate are logged here and do not propagate back into the
            // browser call.
            try
            {
                if (ExecuteOnNotify != null)
                {
                    ExecuteOnNotify(param);
                }
            }
            catch (Exception ex)
            {
                LoggerFactory.Logger.LogError(ex);
            }
        }
    }

    /// <summary>
    /// Interaction logic for FlashCards.xaml
    /// </summary>
    public sealed partial class FlashCards : Page, IRequestHandler, ICookieVisitor
    {
        private readonly string app_location = Assembly.GetExecutingAssembly().Location;
        /// <summary>
        /// Static, so one browser is reused by every FlashCards page and survives each page's
        /// unload.
        /// </summary>
        private static readonly WebView web_view = new WebView();
        /// <summary>
        /// Overwritten in the constructor and again in Loaded before any load uses it.
        /// </summary>
        private Uri home_url = new Uri("file:///.\\FlashCards\\flashcards.html?showlog=false", UriKind.RelativeOrAbsolute);
        private FlashCardsNavigationData _navigationData;
        private BottomAppBar _bottomBar;
        private TopBarForBookViewControl _topBarForBookViewControl;
        private FacetedSearchPopup _searchPopupControl;
        /// <summary>
        /// Computed in Loaded from the DRM attributes and used when the top bar is first created to
        /// disable its Read button.
        /// </summary>
        private bool _isEnterpriseExpired;

        public void SetTitle(string title)
        {
            Title = title;
        }

        public void SetIsLoading(bool is_loading)
        {
        }

        /// <summary>
        /// Both script helpers act on the shared static browser, so they reach whichever page
        /// currently shows it.
        /// </summary>
        public void ExecuteScript(string script)
        {
            web_view.ExecuteScript(script);
        }

        public object EvaluateScript(string script)
        {
            return web_view.EvaluateScript(script);
        }

        /// <summary>
        /// Shared singleton; its Fcm is replaced by each navigation to this page.
        /// </summary>
        public FlashCardDataViewModel dataSource = FlashCardDataViewModel.Instance;

        private string AppLocationUri
        {
            get
            {
                // Drops the executable's file name, for example "C:\App\bin\Evvezo.exe" gives the
                // folder "C:\App\bin", returned as a file URI string.
                var location = new Uri(app_location.Substring(0, app_location.LastIndexOf("\\", StringComparison.Ordinal)));
                return location.ToString();
            }
        }




        public FlashCards()
        {
            // Built from the assembly folder so the HTML is found regardless of the current
            // working directory.
            home_url = new Uri(string.Format("{0}\\FlashCards\\flashcards.html?showlog=false",AppLocationUri), UriKind.RelativeOrAbsolute);
            InitializeComponent();
            // Must be subscribed before navigation completes; the handler unsubscribes itself, so
            // only the first Navigated after construction is captured.
            NavigationController.Instance.Navigated += InstanceNavigated;
            Loaded += FlashCardsLoaded;
            Unloaded += FlashCardsUnloaded;

        }

        private void InstanceNavigated(object sender, NavigationEventArgs e)
        {
            NavigationController.Instance.Navigated -= InstanceNavigated;
            // ExtraData must be FlashCardsNavigationData; otherwise the as cast yields null and
            // the next line throws.
            _navigationData = e.ExtraData as FlashCardsNavigationData;
            dataSource.Fcm = _navigationData.FlashCardModel;
        }


        /// <summary>
        /// Returning false lets every navigation proceed.
        /// </summary>
        bool IRequestHandler.OnBeforeBrowse(IWebBrowser browser, IRequest request, NavigationType naigationvType, bool isRedirect)
        {
            return false;
        }

        /// <summary>
        /// Returning false lets the resource load continue unchanged.
        /// </summary>
        bool IRequestHandler.OnBeforeResourceLoad(IWebBrowser browser, IRequestResponse requestResponse)
        {
            var _ = requestResponse.Request;
            return false;
        }

        /// <summary>
        /// No credentials are supplied, so authentication requests are left unanswered here.
        /// </summary>
        bool IRequestHandler.GetAuthCredentials(IWebBrowser browser, bool isProxy, string host, int port, string realm, string scheme, ref string username, ref string password)
        {
            return false;
        }

        bool IRequestHandler.GetDownloadHandler(IWebBrowser browser, string mimeType, string fileName, long contentLength, ref IDownloadHandler handler)
        {
            return false;
        }

        void IRequestHandler.OnResourceResponse(IWebBrowser browser, string url, int status, string statusText, string mimeType, WebHeaderCollection headers)
        {

        }

        /// <summary>
        /// Returning true keeps visiting the remaining cookies; deleteCookie is never set, so no
        /// cookie is deleted.
        /// </summary>
        bool ICookieVisitor.Visit(Cookie cookie, int count, int total, ref bool deleteCookie)
        {
            Console.WriteLine("Cookie #{0}: {1}", count, cookie.Name);
            return true;
        }

        private void web_view_ConsoleMessage(object sender, ConsoleMessageEventArgs e)
        {
            // All console output from the page is logged at error level, whatever its level in the
            // browser.
            LoggerFactory.Logger.LogError(string.Format("Line: {0} Message: {1} Source: {2}", e.Line, e.Message, e.Source));
        }

        void ModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Misc.LoggerFactory.Logger.LogInfo("WebView.PropertyChanged(): " + e.PropertyName);

            // Covers the case where Loaded ran before the browser finished initializing and so
            // skipped its own Load call.
            if (e.PropertyName == "IsBrowserInitialized")
            {
                if (web_view.IsBrowserInitialized) web_view.Load(home_url.AbsoluteUri);
            }
            else
            {
                if (e.PropertyName == "IsLoading")
                {
                    // Read before BeginInvoke so the queued call receives the value as it was when
                    // the event fired.
                    var is_loading = web_view.IsLoading;
                    Dispatcher.BeginInvoke(new Action(() => SetIsLoading(is_loading)));
                }
            }
        }

        private void FlashCardsLoaded(object sender, RoutedEventArgs e)
        {
            // The DRM attribute object is disposed at the end of the using block, after the three
            // checks.
            using (var drmAtt = NativeReader.ProductLicenseManager.Instance().playByProductId(DeviceUtils.SushiDbLocation, DeviceUtils.DeviceName, _navigationData.Book.ProductId))
            {
                var isRental = drmAtt.isRental();
                var isExpired = drmAtt.isExpired(DeviceUtils.LastTrustedServerTimeSec);
                var isEnterprise = drmAtt.isEnterprise();

                // Only an expired enterprise licence sets the flag; an expired rental or
                // non-enterprise licence leaves it false.
                _isEnterpriseExpired = isEnterprise && isExpired;
            }
            // The shared browser is parented to this page's panel and must be removed again in
            // Unloaded, since a WPF element can have only one parent.
            FlashcardsPanel.Children.Add(web_view);
            LoadTopBar();
            LoadBottomBar();
            ((ApplicationShell)Application.Current).MainWindow.ShowAppBars();
            // Must follow LoadTopBar, which creates the control on first load.
            _topBarForBookViewControl.ReadButtonSubtitle = _navigationData.FlashCardModel.PageLabel;

            // IMPORTANT: Must not register object more than once.
            if (_globalObjectRegistered == false)
            {
                // The flag is static like _response, so the JavaScript name stays bound to the one
                // shared bridge object across all page instances.
                CEF.RegisterJsObject("webGlobalObject", _response);
                _globalObjectRegistered = true;
            }

            var lang = System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            // With language "en" and chapter Id 7 this gives
            // "...\FlashCards\flashcards.html?lang=en#/flashcards/chapter/7", carrying the chapter
            // in the fragment.
            string url = $"{AppLocationUri}\\FlashCards\\flashcards.html?lang={lang}#/flashcards/chapter/{dataSource.Fcm.curChapter.Id}";
            home_url = new Uri(url, UriKind.RelativeOrAbsolute);

            web_view.RequestHandler = this;
            // Removing before adding keeps exactly one subscription, because the static browser
            // outlives pages and Loaded can fire repeatedly.
            web_view.PropertyChanged -= ModelPropertyChanged;
            web_view.PropertyChanged += ModelPropertyChanged;
            web_view.ConsoleMessage -= new ConsoleMessageEventHandler(web_view_ConsoleMessage);
            web_view.ConsoleMessage += new ConsoleMessageEventHandler(web_view_ConsoleMessage);

            // Hacky, but we need to reinitialize the RenderHandler after the Child WebView has been added to the visual tree.
            // CefSharp's initializes the browser visual offset to 0, but this is set when it the visual tree is initialized in an
            // event handler, so the 0 doesn't matter.
            // We are not working with Window but with a child WebView at construction, hence the 0.
            // We need to force the initialization of the BackingVisual position again so we notify CefSharp of this event
            web_view.LoadCompleted -= new CefSharp.LoadCompletedEventHandler(web_view_FirstTimeOnly_LoadCompleted_HackForWhitePage);
            web_view.LoadCompleted += new CefSharp.LoadCompletedEventHandler(web_view_FirstTimeOnly_LoadCompleted_HackForWhitePage);


            // When the browser is not ready yet, ModelPropertyChanged performs this load once
            // IsBrowserInitialized changes.
            if (web_view.IsBrowserInitialized)
            {
                web_view.Load(home_url.AbsoluteUri);
            }
            
        }

        


        void web_view_FirstTimeOnly_LoadCompleted_HackForWhitePage(object sender, LoadCompletedEventArgs url)
        {
            // The handler removes itself on the first completed load; since Loaded re-adds it, the
            // nudge runs once per page load.
            Dispatcher.BeginInvoke(new Action(() => {
                web_view.LoadCompleted -= new CefSharp.LoadCompletedEventHandler(web_view_FirstTimeOnly_LoadCompleted_HackForWhitePage); // only need this once
                // Trigger a resize of the HWND to appease the WebView control
                // Nudge the window to the right by 1 and back
                Application.Current.MainWindow.Left += 1;
                // Moving right by 1 and back leaves the window where it was while still raising a
                // position change.
                Application.Current.MainWindow.Left -= 1;
            }));
        }

        /// <summary>
        /// async void, so failures here cannot be observed by the event that raised it.
        /// </summary>
        async private void TopBarForBookViewControlOnJournalButtonClicked()
        {
            var productId = _navigationData.Book.ProductId;
            var instance = new BookInstance(productId);
            // Initialize must finish before ContentId and ProductId are read for the journal
            // model.
            await instance.Initialize();

            //Creating JournalNavigationData
            var bookTitle = _navigationData.FlashCardModel.PageLabel;
            var curChptr = Maybe.With(_navigationData.FlashCardModel, x => x.curChapter);
            var chap_list = _navigationData.FlashCardModel.Chapters;
            var journalModel = new JournalModel(instance.ContentId, instance.ProductId, _navigationData.UserId, curChptr, bookTitle, chap_list);

            // Actually navigate to the journal page
            var navData = new JournalNavigationData(_navigationData.Book, journalModel)
            {
                View = PageType.Journal,
                Originator = _navigationData.Originator,
                UserId = _navigationData.UserId,
                JournalPageNo = _navigationData.JournalPageNo
            };

            var msgResult = await NavigationController.Instance.NavigateToBookContext(PageType.Journal, navData);
        }

        private void LoadBottomBar()
        {
            // Every bottom-bar feature listed here is collapsed for the flashcards view.
            var bottomBar = new BottomAppBar
            {
                ScrubberVisibility = Visibility.Collapsed,
                StickyNoteButtonVisibility = Visibility.Collapsed,
                AddTermButtonVisibility = Visibility.Collapsed,
                GoToVisibility = Visibility.Collapsed,
                BookmarksVisibility = Visibility.Collapsed,
                Win7ImportPdfButtonVisibility = Visibility.Collapsed,
                ManageTermSelectionVisibility = Visibility.Collapsed,
                ManageCourseSelectionVisibility = Visibility.Collapsed,
            };
            _bottomBar = bottomBar;
            var shell = ApplicationShell.Instance;
            shell.MainWindow.ShowInBottomBar(_bottomBar);
        }

        /// <summary>
        /// A static lambda, so it uses the static browser rather than any page instance; script
        /// passes one string, and Bridge turns it into a callback name and a response text.
        /// </summary>
        private static BridgeResponse _response = new BridgeResponse {ExecuteOnNotify = s => {
            try {
                BridgeResponse response = Bridge.ProcessArguments(s);
                string script = response.Response;
                // Carriage returns and line feeds are stripped so the response fits on one line
                // inside the single-quoted literal, for example callback cb with "x\r\ny" becomes
                // cb('...xy...');.
                script = script.Replace("\r", "");
                script = script.Replace("\n", "");
                var javascript = response.Callback + "('" + JavacriptBridge.EscapeJsString(script) + "');";
                web_view.ExecuteScript(javascript);
            } catch (Exception ex) {
                // Only the exception message is logged, without the stack trace.
                LoggerFactory.Logger.LogError(ex.Message);
            }
        } };
        /// <summary>
        /// Declared after _response, but the lambda reads Bridge only when notify runs, by which
        /// time static initialization has set it.
        /// </summary>
        static readonly JavacriptBridge Bridge = new JavacriptBridge();

        private static bool _globalObjectRegistered = false;

        private void LoadTopBar()
        {
            var bookModel = _navigationData.Book;
            // The control is created once per page instance and reused on later loads, keeping its
            // Read button state.
            if (_topBarForBookViewControl == null)
            {
                _topBarForBookViewControl = new TopBarForBookViewControl(bookModel.Title, Maybe.With(Maybe.With(_navigationData.FlashCardModel, x => x.curChapter), x => x.LongLabel));
                _topBarForBookViewControl.ReadButton.IsEnabled = !_isEnterpriseExpired;
            }
            
            if (_topBarForBookViewControl != null)
            {
                // The feature set for the Flashcards context decides which top-bar features
                // Initialize enables.
                var featureSet = FeatureSet.ForContext(PageType.Flashcards, bookModel);
                _topBarForBookViewControl.Initialize(PageType.Flashcards, featureSet);
                _topBarForBookViewControl.ReadButtonClicked -= TopBarForBookViewControlOnReadButtonClicked;
                _topBarForBookViewControl.ReadButtonClicked += TopBarForBookViewControlOnReadButtonClicked;
                _topBarForBookViewControl.JournalButtonClicked -= TopBarForBookViewControlOnJournalButtonClicked;
                _topBarForBookViewControl.JournalButtonClicked += TopBarForBookViewControlOnJournalButtonClicked;
                _topBarForBookViewControl.FindButtonClicked -= TopBarForBookViewControlFindButtonClicked;
                _topBarForBookViewControl.FindButtonClicked += TopBarForBookViewControlFindButtonClicked;

                var shell = ApplicationShell.Instance;
                shell.MainWindow.ShowInTopBar(_topBarForBookViewControl);
            }
            else
            {
                LoggerFactory.Logger.LogError("Failed to initialize TopAppBar in FlashCards.");
            }
        }

        private void TopBarForBookViewControlOnReadButtonClicked()
        {
            // Navigation happens only if the DRM check calls the lambda; .Result waits
            // synchronously for the navigation task to finish.
            new DrmCheckAllowOpenReader(_navigationData.Book.ProductId)
                 .HandleOpeningReader(() => NavigationController.Instance.NavigateToBookContext(PageType.BookReader, new BookReaderNavigationData(_navigationData.Book)
            {
                View = PageType.BookReader,
                UserId = _navigationData.UserId,
                JournalPageNo = _navigationData.JournalPageNo
            }).Result);
        }

        async private void TopBarForBookViewControlFindButtonClicked()
        {
            // Set on every click so the popup always opens filtered to the book.
            SearchViewModel.Instance.InitialFilterType = "Book";

            // The popup is created and subscribed once, then shown again on later clicks.
            if (_searchPopupControl == null)
            {
                _searchPopupControl = new FacetedSearchPopup();
                _searchPopupControl.AllResultsSelected -= SearchPopupControlAllResultsSelected;
                _searchPopupControl.AllResultsSelected += SearchPopupControlAllResultsSelected;
            }
            _searchPopupControl.Show();
        }

        async private void SearchPopupControlAllResultsSelected()
        {
            // The popup is hidden before leaving for the full search results page.
            if (_searchPopupControl != null) _searchPopupControl.Hide();

            var navigationData = new SearchNavigationData(_navigationData.Book)
            {
                View = PageType.SearchResults,
                Originator = _navigationData.Originator,
                UserId = _navigationData.UserId,
                JournalPageNo = _navigationData.JournalPageNo
            };
            var msgResult = await NavigationController.Instance.NavigateToBookContext(PageType.SearchResults, navigationData);
        }

        /// <summary>
        /// When a page is left, unload event fires, cleanup, but let's not unload web_view!!!
        /// </summary>
        private void FlashCardsUnloaded(object sender, RoutedEventArgs e)
        {
            try


            {

                // Detaching lets the next FlashCards instance add the same shared browser to its
                // own panel.
                FlashcardsPanel.Children.Remove(web_view);
                // The chapter and flashcards analytics sessions are popped in this order each time
                // the page unloads.
                AnalyticsLogger.PopChapterSession();
                AnalyticsLogger.PopFlashCardsSession();
                web_view.PropertyChanged -= ModelPropertyChanged;
                web_view.ConsoleMessage -= new ConsoleMessageEventHandler(web_view_ConsoleMessage);
                web_view.LoadCompleted -= new CefSharp.LoadCompletedEventHandler(web_view_FirstTimeOnly_LoadCompleted_HackForWhitePage);
                // Blank HTML clears the flashcards content so the next page does not briefly show
                // the old chapter.
                web_view.LoadHtml("<html></html>");
                // Removes the Navigated subscription in case it never fired while this page
                // existed.
                Evvezo.TextBooks.Helpers.NavigationController.Instance.Navigated -= new NavigatedEventHandler(this.InstanceNavigated);
            }
            catch (Exception _e)
            {
                LoggerFactory.Logger.LogError(_e);
            }
           

        }


    }
}

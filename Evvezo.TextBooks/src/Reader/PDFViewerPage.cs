/*
 * Opens assessment, web and video smart links from the PDF reader, and validates publisher names
 * against named rules. Each launch path first checks for an internet connection and shows a toast
 * instead if there is none. Assessment links are wrapped in a proxy URL, logged, then shown in the
 * web viewer, whose view model sends save/delete checks and feature and closing events back to
 * page handlers. Other smart links go by kind: web pages to the web viewer, video links to the
 * video player window, and web videos to the HTML link window.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Misc;
using AppResources;
using AppResources.Localized;
using Evvezo.Analytics;
using Evvezo.ContentDelivery.Helpers;
using Evvezo.ContentDelivery.Registration;
using Evvezo.DataAccess.BookReader;
using Evvezo.TextBooks.WebViewer;
using DataViewModel;
using DataViewModel.Enum;

namespace Evvezo.TextBooks.Reader
{
    public partial class PDFViewerPage : Page, INotifyPropertyChanged
    {
        async void HandleLaunchForSmartLink (DataAccess.BookReader.AssessmentSmartLink dao)
        {
            if (!NetworkConnectionHelper.Instance.InternetConnectionIsOn)
            {
                ToastHelper.DisplayTextToastWithHeaderAndBody (Strings.NoConnectivityTitle, Strings.NoConnectivityContent);
                return;
            }
            
            var urlFormat = AppResourceManager.Instance.AssessmentProxyUrlFormat;
            var url = dao.Url;
            // The link is encoded so its own separators can sit inside the outer proxy URL as one
            // value.
            var embeddedUrl = ContentDeliveryUtils.UrlEncode (url, System.Text.Encoding.UTF8);
            // The arguments fill placeholders {0} token, {1} product id, {2} two-letter UI
            // language and {3} encoded link, so the configured format must use those indexes.
            var proxyUrl = string.Format (urlFormat, new PreregistrationUtils ().OathToken, BookModel.ProductId,System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName, embeddedUrl);
            
            // The open is logged with the link URL and fully awaited before the viewer is
            // shown.
            await AnalyticsLogger.LogOpenSmartlinkAssessment (url, dao.UserCreated);

            var viewModel = new WebViewerViewModel(WebViewerFeature.Assessment, proxyUrl, BookModel.Title)
            {
                ExtraData = (object)dao,
                Subtitle = dao.With(s => s.Title),
            };

            viewModel.IsSecondPartyResource = true;
            viewModel.IsDeleteFeatureEnabled = false;
            // Deletion is switched off, and whether save and delete can run is decided by the
            // page's own predicates.
            viewModel.CanExecuteSaveCommandPredicate = CanWebViewerAddSmartLink;
            viewModel.CanExecuteDeleteCommandPredicate = CanWebViewerRemoveSmartLink;
            // Feature requests and closing of the viewer come back to this page through these
            // handlers.
            viewModel.FeatureInvoked += WebViewerViewModel_FeatureInvoked;
            viewModel.Closing += WebViewerViewModel_Closing;
                        
            //Display the URL using the embedded WebViewer
            WebViewerPage.NavigateTo(viewModel);
        }
        
        async Task HandleLaunchForSmartLink (SmartLinkBaseObject smartLinkBaseObject)
        {
            if (!NetworkConnectionHelper.Instance.InternetConnectionIsOn)
            {
                ToastHelper.DisplayTextToastWithHeaderAndBody (Strings.NoConnectivityTitle, Strings.NoConnectivityContent);
                return;
            }
            
            // Branches are tested in order: web page, then video link, then web video. A link
            // matching none of them is neither logged nor shown.
            var webSmartLink = smartLinkBaseObject as SmartLinkWebDAO;

            if (webSmartLink.IsWebPage)
            {
                var url = webSmartLink.Url.ToString ();
                // When the URL contains the @USER_ID@ marker (matched case-insensitively), the log
                // call is awaited before navigation. Otherwise it runs without being awaited.
                if (url.IndexOf ("@USER_ID@", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    await AnalyticsLogger.LogOpenSmartlinkWeb (url, webSmartLink.UserCreated);
                }
                else
                {
                    AnalyticsLogger.LogOpenSmartlinkWeb (webSmartLink.Url.ToString (), webSmartLink.UserCreated);
                }
                
                NavigateToWebViewerForSmartLink (url, smartLinkBaseObject);
            }
            else if (webSmartLink.IsVideoLink)
            {
                Evvezo.Analytics.AnalyticsLogger.LogOpenSmartlinkVideo (
                    webSmartLink.Url.ToString (), 
                    !webSmartLink.RelativeUrl.StartsWith ("http"), webSmartLink.UserCreated);

                videoPlayerWindow.Show (webSmartLink.Url);
            }
            else if (webSmartLink.IsWebVideo)
            {
                // Owner and preferred size come from the main window and the link's Width and
                // Height, and are set before the video is shown.
                htmlLinkWindow.Owner = Application.Current.MainWindow;
                htmlLinkWindow.PreferredWidth = smartLinkBaseObject.Width;
                htmlLinkWindow.PreferredHeight = smartLinkBaseObject.Height;

                Evvezo.Analytics.AnalyticsLogger.LogOpenSmartlinkVideo (
                    webSmartLink.Url.ToString (),
                    !webSmartLink.RelativeUrl.StartsWith ("http"), webSmartLink.UserCreated);

                htmlLinkWindow.ShowWebVideo (webSmartLink.Url);
            }
        }
    }

    /// <summary>
    /// Checks a publisher name against a dictionary of rules. Each rule is a predicate called with
    /// its own key as the argument.
    /// </summary>
    public class PublisherRuleValidator
    {
        private readonly string _publisher;
        private readonly string _lowercasePublisher;

        /// <summary>
        /// These public delegates point at the private comparison methods, so callers can add them
        /// as rule values.
        /// </summary>
        public Func<string, bool> CaseInsensitiveContainsRule;
        public Func<string, bool> CaseSensitiveEqualsRule;

        private readonly Dictionary<string, Func<string, bool>> _rules = new Dictionary<string, Func<string, bool>>();

        public PublisherRuleValidator(string publisher)
        {
            _publisher = publisher;

            if (_publisher != null)
            {
                // The lowercase copy is made only for a non-null publisher. ValidateRules stops
                // before any rule runs in that case.
                _lowercasePublisher = _publisher.ToLowerInvariant();
            }

            CaseInsensitiveContainsRule = CaseInsensitiveContains;
            CaseSensitiveEqualsRule = CaseSensitiveEquals;
        }

        public string LowercasePublisher
        {
            get
            {
                return _lowercasePublisher;
            }
        }

        public Dictionary<string, Func<string, bool>> Rules
        {
            get { return _rules; }
        }

        public bool ValidateRules()
        {
            if (String.IsNullOrEmpty(_publisher))
            {
                return false;
            }

            // Example: with publisher "Acme Books" and the rule "acme" mapped to
            // CaseInsensitiveContainsRule, "acme books" contains "acme", so the result is true.
            // With no rules, the result is false.
            if (Rules.Any(rule => rule.Value(rule.Key)))
            {
                return true;
            }
            return false;
        }

        private bool CaseSensitiveEquals(string publisherRelatedString)
        {
            // Both sides are trimmed, then compared with exact case.
            return _publisher.Trim().Equals(publisherRelatedString.Trim());
        }

        private bool CaseInsensitiveContains(string publisherRelatedString)
        {
            // Only the publisher is lowercased. The argument is compared as given, so a key with
            // capital letters cannot match.
            return _lowercasePublisher.Trim().Contains(publisherRelatedString.Trim());
        }
    }

    internal class ShareSource
    {
    }
}

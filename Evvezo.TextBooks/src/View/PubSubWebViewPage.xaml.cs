/*
 * Page hosting a web control that shows the groups address from AppResourceManager. Each time the
 * shared NavigationController reports a completed load, the page takes an optional return label
 * from the navigation's extra data. It then opens the groups address with token and email headers
 * when both stored settings are present, and without them otherwise. In the header-less case, a
 * web-control handler reloads the groups address when the browser reaches a URL ending in
 * "/account/courseManager". The page is its own DataContext so bindings can reach ReturnToLabel.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using AppResources;
using Evvezo.TextBooks.Helpers;
using Misc;

namespace Evvezo.TextBooks.View
{
    public sealed partial class PubSubWebViewPage : Page
    {
        private string _returnToLabel = "Return to previous page";
        public string ReturnToLabel { get { return _returnToLabel; } set { _returnToLabel = value; } }

        public PubSubWebViewPage()
        {
            InitializeComponent();
            Evvezo.TextBooks.Helpers.NavigationController.Instance.LoadCompleted -= NavigationServiceLoadCompleted;
            Evvezo.TextBooks.Helpers.NavigationController.Instance.LoadCompleted += NavigationServiceLoadCompleted;
            Loaded += (s, args) =>
            {
                // Removing first keeps a single subscription when Loaded follows the constructor's
                // subscription or the page loads again.
                Evvezo.TextBooks.Helpers.NavigationController.Instance.LoadCompleted -= NavigationServiceLoadCompleted;
                Evvezo.TextBooks.Helpers.NavigationController.Instance.LoadCompleted += NavigationServiceLoadCompleted;
            };
            // Detaching from the shared controller stops an unloaded page from reacting to later
            // navigations.
            Unloaded += (s, args) => Evvezo.TextBooks.Helpers.NavigationController.Instance.LoadCompleted -= NavigationServiceLoadCompleted;
            DataContext = this;
        }

        private void NavigationServiceLoadCompleted(object sender, NavigationEventArgs e)
        {
            var extraData = e.ExtraData as Dictionary<String, object>;
            if (extraData != null && extraData.ContainsKey("returnToLabel"))
            {
                // For example, extra data with "returnToLabel" set to "Library" gives "Return to
                // Library".
                ReturnToLabel = string.Format("Return to {0}", extraData["returnToLabel"].ToString());
            }

            var token = CommonSettings.Instance.GetAppDataSettingsValue("OathTokenKey", true) as string;
            var email = CommonSettings.Instance.GetAppDataSettingsValue("UserEmailKey", true) as string;

            
            if (!string.IsNullOrEmpty(token) && !string.IsNullOrEmpty(email))
            {
                // Each header is a "name:value" line ending in a newline.
                string headers = "x-token:" + token + Environment.NewLine + "x-email:" + email + Environment.NewLine;
                webControl.Navigate(new Uri(AppResourceManager.Instance.GroupsURL, UriKind.Absolute), string.Empty, null, headers);
            }
            else
            {
                webControl.LoadCompleted += this.WebControlLoadCompleted;
                webControl.Source = new Uri(AppResourceManager.Instance.GroupsURL, UriKind.Absolute);
            }
        }

        void WebControlLoadCompleted(object sender, NavigationEventArgs e)
        {
            if (e.Uri != null && e.Uri.OriginalString.EndsWith("/account/courseManager"))
            {
                // Detaching before setting Source stops the reload from triggering this handler
                // again.
                webControl.LoadCompleted -= WebControlLoadCompleted;
                webControl.Source = new Uri(AppResourceManager.Instance.GroupsURL, UriKind.Absolute);
            }
        }
    }
}

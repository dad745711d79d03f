/*
 * Code-behind for the hub home page, bound to the AppDataViewModel singleton and hosting
 * CoursesHubPage in a frame. The constructor subscribes to term events before loading terms, then
 * selects the recent term if there is one. The term combo box follows the view model's term
 * events, and a user selection calls CreateRecentTerm. The bookstore and EvvezoMe areas are shown
 * or hidden from the application's feature flags whenever features update. The bookstore and
 * EvvezoMe buttons show a toast when there is no connection; otherwise they open a URL through the
 * shell or an in-app web viewer.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Globalization;
using AppResources;
using Localized = AppResources.Localized;
using DataViewModel;
using DataViewModel.Enum;
using Evvezo.Analytics;
using Evvezo.TextBooks.Common;
using Evvezo.TextBooks.Controls;
using Evvezo.TextBooks.WebViewer;
using Misc;

namespace Evvezo.TextBooks.View
{
    /// <summary>
    /// Hub home page
    /// </summary>
    public partial class HubPage : Page
    {
        /// <summary>
        /// Windows locale id compared against CultureInfo.CurrentCulture.LCID.
        /// </summary>
        private const int ChineseLanguageCollectionID = 2052;
        private readonly AppDataViewModel viewmodel = AppDataViewModel.Instance;

        public HubPage()
        {
            InitializeComponent();

            Loaded += HubPage_Loaded;

            DataContext = viewmodel;

            // Handlers are attached before LoadTerms is called, so any term events it raises reach
            // this page.
            viewmodel.OnTermChanged += viewmodel_OnTermChanged;
            viewmodel.OnTermLoaded += viewmodel_OnTermLoaded;
            viewmodel.LoadTerms();

            // see if evvezo.me feature can be toggled
            (Application.Current.As<ApplicationShell>()).FeaturesUpdated += Application_FeaturesUpdated;

            // open my courses
            CoursesFrame.Navigate(new CoursesHubPage());

            if (CultureInfo.CurrentCulture.LCID == ChineseLanguageCollectionID)
            {
                // This lasts only until HubPage_Loaded or a feature update, both of which set the
                // same grid's visibility from the shop flag alone.
                BookStoreGrid.Visibility = Visibility.Collapsed;
            }

            UpdateEvvezoMeFeatureVisibility();

            //Select Term
            if (viewmodel.RecentTerm != null)
            {
                // Sets the combo box and records the term as recent.
                SelectTerm(viewmodel.RecentTerm.UniqueId);
            }
        }

        private void viewmodel_OnTermLoaded(int termID)
        {
            ListTerms.SelectedValue = termID;
        }

        private void viewmodel_OnTermChanged(int termID)
        {
            SelectTerm(termID);
        }

        private void SelectTerm(int termID)
        {
            ListTerms.SelectedValue = termID;
            viewmodel.CreateRecentTerm(termID);
        }

        private void HubPage_Loaded(object sender, RoutedEventArgs e)
        {
            // Falls back to the first term only when neither the constructor nor a term event has
            // chosen one.
            if (ListTerms.SelectedIndex == -1)
            {
                ListTerms.SelectedIndex = 0; // default selection to first term
            }
            UpdateShopFeatureVisibility();
        }

        private void SelectedTerm_Changed(object sender, SelectionChangedEventArgs e)
        {
            var viewmodel = AppDataViewModel.Instance;

            // Convert.ToInt32 turns a null SelectedValue into 0, so a cleared selection records
            // term 0.
            int selectedTerm = Convert.ToInt32((sender as ComboBox).SelectedValue);

            viewmodel.CreateRecentTerm(selectedTerm);
        }

        private void BookStoreSearchCtrl_OnEnterPressed(object sender, KeyEventArgs e)
        {
            SearchTextBox message = BookStoreSearchCtrl;
            if (message != null)
            {
                // The search text is escaped before it is appended to the base URL, so "a b"
                // becomes "a%20b".
                string strBookStoreUrl = AppResourceManager.Instance.BookStoreURL + Uri.EscapeDataString(message.Text);
                Utils.RemoveBrowserCache(strBookStoreUrl);

                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(strBookStoreUrl) { UseShellExecute = true });
            }
        }

        private void BookStoreSearchCtrl_OnFindPressed()
        {
            // we can reuse logic of BookStoreSearchCtrl_OnEnterPressed
            BookStoreSearchCtrl_OnEnterPressed(this, null);
        }

        private async void EvvezoMeButton_OnClick(object sender, RoutedEventArgs e)
        {
            if (!NetworkConnectionHelper.Instance.InternetConnectionIsOn)
            {
                // something is wrong with the connectivity
                string title = Localized.Strings.NoConnectivityTitle;
                string body = Localized.Strings.NoConnectivityContent;
                ToastHelper.DisplayTextToastWithHeaderAndBody(title, body);
            }
            else
            {
                // Logged before opening the web viewer.
                AnalyticsLoggerFactory.Logger.Log("FORCE_ROTATE_LOGS");
                var webUrl = AppResourceManager.Instance.EvvezoMeURL;
                var featureName = WebViewerFeature.KNOME;
                var webViewerViewModel = new WebViewerViewModel(featureName, webUrl);
                WebViewerPage.NavigateTo(webViewerViewModel);
            }
        }

        private void Application_FeaturesUpdated()
        {
            UpdateEvvezoMeFeatureVisibility();
            UpdateShopFeatureVisibility();
        }

        private void UpdateShopFeatureVisibility()
        {
            // False is passed as the fallback value for when the shell or its features container
            // is not available.
            var isEnabled = (Application.Current.As<ApplicationShell>())
                                .With(a => a.FeaturesContainer)
                                .Return(f => f.IsShopFeatureEnabled, false);

            BookStoreGrid.Visibility = isEnabled ? Visibility.Visible : Visibility.Collapsed;            
        }

        private void UpdateEvvezoMeFeatureVisibility()
        {
            var isEnabled = (Application.Current.As<ApplicationShell>())
                                .With(a => a.FeaturesContainer)
                                .Return(f => f.IsEvvezoMeFeatureEnabled, false);

            EvvezoMeContainer.Visibility = isEnabled ? Visibility.Visible : Visibility.Collapsed;
        }

        void BookstoreButton_OnClick(object sender, RoutedEventArgs e)
        {
            if (!NetworkConnectionHelper.Instance.InternetConnectionIsOn)
            {
                string title = Localized.Strings.NoConnectivityTitle;
                string body = Localized.Strings.NoConnectivityContent;
                ToastHelper.DisplayTextToastWithHeaderAndBody(title, body);
                return;
            }

            var strBookStoreUrl = AppResourceManager.Instance.EvvezoURL;
            Utils.RemoveBrowserCache(strBookStoreUrl);
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(strBookStoreUrl) { UseShellExecute = true });
        }
    }
}

/*
 * Shows a list of smart links in a popup placed at OriginPoint over the main window and reports
 * what the user picks. Callers assign ListSource, set OriginPoint, then call Show, which also
 * hands the same list to SmartlinkListViewModel and logs analytics. UpdateSmartSearch only acts
 * after that hand-off; the view model updates its list and the popover rebinds to it. An item
 * click publishes SelectedObject through SmartLinksSelectionChanged, and the add button publishes
 * a new stub through AddUserLink.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using DataViewModel.Model;
using Evvezo.Analytics;
using Evvezo.DataAccess.BookReader;
using Misc;

namespace Evvezo.TextBooks.Reader.SmartLinks
{
    /// <summary>
    /// Interaction logic for SmartLinksPopover.xaml
    /// </summary>
    public sealed partial class SmartLinksPopover : UserControl
    {
        #region  Private mfields

        private ObservableCollection<SmartLinkBaseObject> _listSource;

        #endregion

        #region Events

        public delegate void SelectionChangedEH(object sender, EventArgs e);
        public event SelectionChangedEH SmartLinksSelectionChanged;
        
        public event Action<SmartLinkBaseObject> AddUserLink;
        #endregion

        #region Public fields

        /// <summary>
        /// Every assignment, null included, clears the selection before rebinding, so an earlier
        /// pick never stays highlighted against new items.
        /// </summary>
        public ObservableCollection<SmartLinkBaseObject> ListSource
        {
            get { return _listSource; }
            set
            {
                _listSource = value;
                ItemsList.SelectedIndex = -1;
                ItemsList.ItemsSource = _listSource;
            }
        }

        public Point OriginPoint { get; set; }
        public SmartLinkBaseObject SelectedObject { get; set; }

        public SmartlinkListViewModel SmartlinkListViewModel = new SmartlinkListViewModel();

        #endregion

        public SmartLinksPopover()
        {
            InitializeComponent();

            // Intialize to an off screen position.
            SLPopup.HorizontalOffset = -1000;
            SLPopup.VerticalOffset = -1000;
        }

        /// <summary>
        /// Assigning null and then the same collection forces the ListView to rebind, because
        /// giving ItemsSource the instance it already holds raises no change; the selection is
        /// cleared too.
        /// </summary>
        public void RaiseListSourceChanged()
        {
            ObservableCollection<SmartLinkBaseObject> temp = this.ListSource;
            ListSource = null;
            ListSource = temp;
        }

        #region Popup methods

        /// <summary>
        /// The add-link row shows only when the given user equals DeviceUtils.UserId and at least
        /// one item has a non-empty Term. ListSource must be set first, since both that test and
        /// the count below read it.
        /// </summary>
        public async void Show(int _currentUser)
        {
            SLPopup.Placement = PlacementMode.Relative;
            SLPopup.PlacementTarget = Application.Current.MainWindow;

            // Check if user "owns" smartlink and if smartlink item content Term is not null/empty
            var isUserOwner = _currentUser == DeviceUtils.UserId;
            bool isTermNoEmpty = (ListSource.Any(p => !string.IsNullOrEmpty(p.Term)));
            gridAddSmartlink.Visibility = isUserOwner && isTermNoEmpty ?  Visibility.Visible : Visibility.Collapsed;

            SLPopup.IsOpen = true;
            // Offsets are applied after opening, moving the popup from its parked off-screen spot
            // to OriginPoint relative to the main window.
            SLPopup.HorizontalOffset = OriginPoint.X;
            SLPopup.VerticalOffset = OriginPoint.Y;
            SmartlinkListViewModel.LastExpandedSearchSmartlink = null;
            SmartlinkListViewModel.ListSource = ListSource;

            // Exactly one item logs a single smart link; any other count, zero included, logs the
            // multiple-links event.
            if (ListSource.Count == 1)
            {
                await AnalyticsLogger.LogShowSmartlink();
            }
            else
            {
                await AnalyticsLogger.LogShowMultipleSmarlinks();
            }
        }

        public void Hide()
        {
            SLPopup.IsOpen = false;
        }
        #endregion

        #region Private methods

        private void SLPopup_Closed_1(object sender, EventArgs eventArgs)
        {
            // Set the off-screen position each time it closes to prevent it from showing up
            // in the wrong position.
            SLPopup.HorizontalOffset = -1000;
            SLPopup.VerticalOffset = -1000;
        }

        private void SLPopup_Opened_1(object sender, EventArgs eventArgs)
        {
            Popup popup = sender as Popup;
        }

        #endregion

        #region Private methods

        private void AddSlBtn_OnClick(object sender, RoutedEventArgs e)
        {
            // We will assume this (uppermost) ListSource item will be the TopLink
            var topLink = ListSource.FirstOrDefault();
            // With an empty list the stub gets an empty Term; the popup hides only after
            // subscribers have handled it.
            var smartlink = new AddNewSmartlinkDAOStub { Term = topLink == null ? string.Empty : topLink.Term };
            RaiseAddSmartLinkRequested(smartlink);

            Hide();
        }

        /// <summary>
        /// Does nothing until Show has given the view model a list; reassigning ListSource
        /// afterwards rebinds and clears the selection.
        /// </summary>
        public void UpdateSmartSearch(SmartLinkBaseObject searchSmartlink, SearchResultCollection searchResults)
        {
            if (this.SmartlinkListViewModel != null && SmartlinkListViewModel.ListSource != null)
            {
                this.SmartlinkListViewModel.UpdateSmartSearch(searchSmartlink, searchResults);
                ListSource = this.SmartlinkListViewModel.ListSource;
            }
        }
        private void RaiseAddSmartLinkRequested(SmartLinkBaseObject smartLink)
        {
            if (this.AddUserLink != null)
            {
                this.AddUserLink(smartLink);
            }
        }

        /// <summary>
        /// Only the first selected item counts. A SmartSearchSmartLink keeps the popup open after
        /// notifying subscribers; any other choice closes it, which runs the closed handler that
        /// parks it off screen.
        /// </summary>
        private void ItemsList_OnPreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            var itemList = sender.As<ListView>();
            IEnumerable<SmartLinkBaseObject> smartLinks = itemList.SelectedItems.OfType<SmartLinkBaseObject>();
            if (!smartLinks.Any())
            {
                return;
            }
            SelectedObject = smartLinks.FirstOrDefault();
            if (this.SmartLinksSelectionChanged != null)
            {
                this.SmartLinksSelectionChanged(this, EventArgs.Empty);
            }
            if (!(this.SelectedObject is SmartSearchSmartLink))
            {
                SLPopup.IsOpen = false;
            }
        }

        #endregion
    }

}

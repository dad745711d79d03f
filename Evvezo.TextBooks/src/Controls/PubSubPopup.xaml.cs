using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using AppResources;
using Evvezo.DataAccess;
using Evvezo.DataAccess.BookReader;
using Evvezo.TextBooks.Journal;
using Evvezo.TextBooks.Reader.HtmlLinks;
using Misc;

namespace Evvezo.TextBooks.Controls
{
    /// <summary>
    /// Interaction logic for PubSubPopup.xaml: the users whose notes on a book can be shown (the
    /// device's user and those who share with it), and the way to the groups page that manages
    /// the sharing.
    /// </summary>
    public partial class PubSubPopup : UserControl, IPubSubPopup
    {
        private readonly string _productId;
        private bool _selectingUser;

        public PubSubPopup(string bookTitle, string productId)
        {
            InitializeComponent();
            _productId = productId;
            txtBookTitle.Text = bookTitle;
            UserList = CustomDataStore.Instance.GetUsersForProductId(null, productId);
            lstUsers.ItemsSource = UserList;
        }

        public List<KUserDAO> UserList { get; private set; }

        /// <summary>
        /// Raised when the reader picks another user; not raised by SelectUser.
        /// </summary>
        public event Action<KUserDAO> VisibleUgcTypeChaged = delegate { };

        public event Action ManageSharingClicked = delegate { };

        /// <summary>
        /// Marks the user whose notes are shown.
        /// </summary>
        public void SelectUser(int userId)
        {
            _selectingUser = true;
            lstUsers.SelectedItem = UserList.FirstOrDefault(u => u.UserId == userId);
            _selectingUser = false;
        }

        public void Show(FrameworkElement placementTarget)
        {
            SharePopup.PlacementTarget = placementTarget;
            SharePopup.IsOpen = true;
        }

        public void Hide()
        {
            SharePopup.IsOpen = false;
        }

        private void LstUsers_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var user = lstUsers.SelectedItem as KUserDAO;
            if (_selectingUser || user == null)
            {
                return;
            }

            VisibleUgcTypeChaged(user);
        }

        /// <summary>
        /// The page is told first (it warns when offline); the groups page opens only online.
        /// </summary>
        private void BtnManageSharing_OnClick(object sender, RoutedEventArgs e)
        {
            ManageSharingClicked();
            Hide();

            if (NetworkConnectionHelper.Instance.InternetConnectionIsOn)
            {
                new HtmlLinksWindow { HideOnClose = false }.Show(new Uri(AppResourceManager.Instance.GroupsURL));
            }
        }
    }
}

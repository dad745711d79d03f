using AppResources;
using DataViewModel;
using System.Windows;
using System.Windows.Controls;

namespace Evvezo.TextBooks.Controls
{
    /// <summary>
    /// Interaction logic for WrongClockPopup.xaml. Shown while WrongClockPopupVisibility is
    /// Visible, when the server cannot validate the device (its clock is wrong).
    /// </summary>
    public partial class WrongClockPopup : UserControl
    {
        private AppDataViewModel _viewmodel = AppDataViewModel.Instance;

        public WrongClockPopup()
        {
            InitializeComponent();
            txtTitle.Text = AppResourceManager.Instance.Wrong_Time_Title;
            txtMessage.Text = AppResourceManager.Instance.Wrong_Time_Message;
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            _viewmodel.WrongClockPopupVisibility = Visibility.Collapsed;
        }
    }
}

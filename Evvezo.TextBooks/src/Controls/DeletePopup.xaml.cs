using DataViewModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Evvezo.TextBooks.Controls
{
    /// <summary>
    /// Interaction logic for DeletePopup.xaml. Shown while DeletePopupVisibility is Visible; deletes
    /// the current term or the selected course, as PopupType says.
    /// </summary>
    public partial class DeletePopup : UserControl
    {
        private AppDataViewModel _viewmodel = AppDataViewModel.Instance;

        public DeletePopup()
        {
            InitializeComponent();
            _viewmodel.PropertyChanged += _viewmodel_PropertyChanged;
        }

        public DeletePopupType PopupType { get; set; }

        void _viewmodel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "DeletePopupVisibility" && _viewmodel.DeletePopupVisibility == Visibility.Visible)
            {
                switch (PopupType)
                {
                    case DeletePopupType.Term:
                        this.txtTitle.Text = _viewmodel.RecentTerm.Title;
                        break;
                    case DeletePopupType.Course:
                        this.txtTitle.Text = _viewmodel.SelectedCourse.Title;
                        break;
                }
            }
        }

        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            switch (PopupType)
            {
                case DeletePopupType.Term:
                    _viewmodel.DeleteTerm(_viewmodel.RecentTerm);
                    break;
                case DeletePopupType.Course:
                    _viewmodel.DeleteCourse(_viewmodel.RecentTerm, _viewmodel.SelectedCourse);
                    _viewmodel.SelectedCourse = null;
                    break;
            }
            HidePopup();
        }

        private void CancelDeleteButton_Click(object sender, RoutedEventArgs e)
        {
            HidePopup();
        }

        public void HidePopup()
        {
            _viewmodel.DeletePopupVisibility = Visibility.Collapsed;
        }
    }
}

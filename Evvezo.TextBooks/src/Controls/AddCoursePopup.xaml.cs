using DataViewModel;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Evvezo.TextBooks.Controls
{
    /// <summary>
    /// Interaction logic for AddCoursePopup.xaml. Shown while CoursePopupVisibility is Visible: from
    /// the empty course tile, or after a book was dropped on it, in which case the book is put in
    /// the new course.
    /// </summary>
    public partial class AddCoursePopup : UserControl
    {
        private AppDataViewModel _viewmodel = AppDataViewModel.Instance;

        public AddCoursePopup()
        {
            InitializeComponent();
            _viewmodel.PropertyChanged += _viewmodel_PropertyChanged;
        }

        void _viewmodel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CoursePopupVisibility" && _viewmodel.CoursePopupVisibility == Visibility.Visible)
            {
                this.txtCourseName.Text = String.Empty;
                this.txtCourseName.Focus();
            }
        }

        private void txtCourseName_OnKeyDownHandler(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                AddCourse();
            }
            else if (e.Key == Key.Escape)
            {
                CancelAddCourse();
            }
        }

        private void CancelAddCourseButton_Click(object sender, RoutedEventArgs e)
        {
            CancelAddCourse();
        }

        private void AddCourse_Click(object sender, RoutedEventArgs e)
        {
            AddCourse();
        }

        private void AddCourse()
        {
            if (this.txtCourseName.Text.Trim() != String.Empty)
            {
                // A pending drag from My Stuff or from another course goes into the new course.
                if (_viewmodel.sourcetype != null)
                {
                    _viewmodel.CopyBookFrom(txtCourseName.Text);
                }
                else
                {
                    _viewmodel.AddCourseOnHubPageAtDefaultLocation(_viewmodel.RecentTerm, txtCourseName.Text);
                }
                HidePopup();
            }
        }

        private void CancelAddCourse()
        {
            _viewmodel.ClearDragAndDrop();
            HidePopup();
        }

        public void HidePopup()
        {
            _viewmodel.CoursePopupVisibility = Visibility.Collapsed;
        }
    }
}

/*
 * Renames either the recent term or the selected course through the shared view model, with
 * PopupType deciding which one is edited and which title is shown. The view model's
 * RenameTermPopupVisibility flag both shows and hides the popup. When the flag becomes Visible,
 * the text box is filled with the current title and focused. Enter or the confirm button saves a
 * non-blank name, and Escape or cancel collapses the flag.
 */
using DataViewModel;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Evvezo.TextBooks.Controls
{
    /// <summary>
    /// Interaction logic for RenamePopup.xaml
    /// </summary>
    public partial class RenamePopup : UserControl
    {
        /// <summary>
        /// Singleton view model shared with the rest of the app; its visibility flag is watched
        /// here and also set by HidePopup.
        /// </summary>
        private AppDataViewModel _viewmodel = AppDataViewModel.Instance;
        private RenamePopupType _popupType;        
        public RenamePopup()
        {
            InitializeComponent();
            _viewmodel.PropertyChanged += _viewmodel_PropertyChanged;

        }

        /// <summary>
        /// Set this before the popup is shown; the setter only changes the title text, and the
        /// prefill and rename steps read the stored type later.
        /// </summary>
        public RenamePopupType PopupType {
            get { return _popupType; }
            set {
                _popupType = value;
                switch (_popupType)
                {
                   case RenamePopupType.Term:
                        this.txtTitle.Text = AppResources.Localized.Strings.RenameTermPopupTitle;
                        break;
                    case RenamePopupType.Course:
                        this.txtTitle.Text = AppResources.Localized.Strings.RenameCoursePopupTitle;
                        break;
                }
            }
        }

        void _viewmodel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Both modes react to the same visibility property, so the stored PopupType picks
            // whose title is copied into the box.
            if (e.PropertyName == "RenameTermPopupVisibility" && _viewmodel.RenameTermPopupVisibility == Visibility.Visible)
            {
                switch (_popupType)
                {
                    case RenamePopupType.Term:
                        this.txtTermName.Text = _viewmodel.RecentTerm.Title;
                        break;
                    case RenamePopupType.Course:
                        this.txtTermName.Text = _viewmodel.SelectedCourse.Title;
                        break;
                }
                this.txtTermName.Focus();
            }
        }

        #region Events
        private void txtTermName_OnKeyDownHandler(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                RenameTerm();
            }
            else if (e.Key == Key.Escape)
            {
                HidePopup();
            }
        }

        private void CancelAddTermButton_Click(object sender, RoutedEventArgs e)
        {
            HidePopup();
        }

        private void AddTerm_Click(object sender, RoutedEventArgs e)
        {
            RenameTerm();
        }
        #endregion

        private void RenameTerm()
        {
            // Input that is blank or only whitespace does nothing and leaves the popup open; a
            // valid name is saved untrimmed.
            if (this.txtTermName.Text.Trim() != String.Empty)
            {
                switch (_popupType)
                {
                    case RenamePopupType.Term:
                        _viewmodel.UpdateTerm(_viewmodel.RecentTerm, txtTermName.Text);

                        break;
                    case RenamePopupType.Course:
                        // A course rename passes the recent term together with the selected
                        // course.
                        _viewmodel.UpdateCourse(_viewmodel.RecentTerm,_viewmodel.SelectedCourse, txtTermName.Text);
                        break;
                }
                HidePopup();
            }
        }

        public void HidePopup()
        {
            // The prefill handler reacts only to Visible, so collapsing leaves the text box as it
            // is.
            _viewmodel.RenameTermPopupVisibility = Visibility.Collapsed;
        }
    }
}

using DataViewModel;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Evvezo.TextBooks.Controls
{
    /// <summary>
    /// Interaction logic for AddTermPopup.xaml. Shown while TermPopupVisibility is Visible; adds a
    /// term with the typed name and makes it the current term.
    /// </summary>
    public partial class AddTermPopup : UserControl
    {
        private AppDataViewModel _viewmodel = AppDataViewModel.Instance;

        public AddTermPopup()
        {
            InitializeComponent();
            _viewmodel.PropertyChanged += _viewmodel_PropertyChanged;
        }

        void _viewmodel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "TermPopupVisibility" && _viewmodel.TermPopupVisibility == Visibility.Visible)
            {
                this.txtTermName.Text = String.Empty;
                this.txtTermName.Focus();
            }
        }

        private void txtTermName_OnKeyDownHandler(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                AddTerm();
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
            AddTerm();
        }

        private void AddTerm()
        {
            if (this.txtTermName.Text.Trim() != String.Empty)
            {
                var term = _viewmodel.AddTerm(txtTermName.Text);
                _viewmodel.DoTermChange(term.UniqueId);
                HidePopup();
            }
        }

        public void HidePopup()
        {
            _viewmodel.TermPopupVisibility = Visibility.Collapsed;
        }
    }
}

using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Evvezo.TextBooks.Controls
{
    /// <summary>
    /// Interaction logic for EditPopup.xaml: asks for one text value. Set up fluently, then Show.
    /// Confirming raises the closing handler, which can keep the popup open by setting Cancel;
    /// otherwise the popup closes and the close action runs. Cancelling just closes it.
    /// </summary>
    public partial class EditPopup : UserControl
    {
        private Action _onClose;
        private CancelEventHandler _onClosing;

        public EditPopup()
        {
            InitializeComponent();
        }

        public string Value
        {
            get { return txtValue.Text; }
        }

        public EditPopup WithTitle(string title)
        {
            txtTitle.Text = title;
            return this;
        }

        public EditPopup WithSubtitle(string subtitle)
        {
            txtSubtitle.Text = subtitle;
            txtSubtitle.Visibility = Visibility.Visible;
            return this;
        }

        public EditPopup WithConfirmation(string label)
        {
            btnConfirm.Content = label;
            return this;
        }

        public EditPopup WithCancellation(string label)
        {
            btnCancel.Content = label;
            return this;
        }

        public EditPopup WithValue(string value)
        {
            txtValue.Text = value;
            return this;
        }

        public EditPopup OnClose(Action onClose)
        {
            _onClose = onClose;
            return this;
        }

        public EditPopup OnClosing(CancelEventHandler onClosing)
        {
            _onClosing = onClosing;
            return this;
        }

        public void Show()
        {
            Visibility = Visibility.Visible;
            txtValue.Focus();
            txtValue.SelectAll();
        }

        private void Hide()
        {
            Visibility = Visibility.Collapsed;
            txtSubtitle.Text = String.Empty;
            txtSubtitle.Visibility = Visibility.Collapsed;
        }

        private void Confirm()
        {
            var args = new CancelEventArgs();
            if (_onClosing != null)
            {
                _onClosing(this, args);
            }

            if (args.Cancel)
            {
                return;
            }

            Hide();
            if (_onClose != null)
            {
                _onClose();
            }
        }

        private void Confirm_Click(object sender, RoutedEventArgs e)
        {
            Confirm();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            Hide();
        }

        private void txtValue_OnKeyDownHandler(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                Confirm();
            }
            else if (e.Key == Key.Escape)
            {
                Hide();
            }
        }
    }
}

using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Misc;

namespace Evvezo.TextBooks.Controls
{
    /// <summary>
    /// Interaction logic for ConfirmationPopup.xaml: a message with up to two buttons. Show returns
    /// the task of the given source, which completes once a button was pressed and its callback
    /// ran: true for the confirmation, false for the cancellation.
    /// </summary>
    public partial class ConfirmationPopup : UserControl
    {
        private Action _confirmationCallback;
        private Action _cancellationCallback;
        private TaskCompletionSource<bool> _taskCompletionSource;

        public ConfirmationPopup()
        {
            InitializeComponent();
        }

        public ConfirmationPopup WithContent(string title, string message)
        {
            txtTitle.Text = title;
            txtMessage.Text = message;
            return this;
        }

        public ConfirmationPopup WithConfirmation(string label, Action callback)
        {
            btnConfirm.Content = label;
            btnConfirm.Visibility = Visibility.Visible;
            _confirmationCallback = callback;
            return this;
        }

        public ConfirmationPopup WithoutConfirmation()
        {
            btnConfirm.Visibility = Visibility.Collapsed;
            _confirmationCallback = null;
            return this;
        }

        public ConfirmationPopup WithCancellation(string label, Action callback)
        {
            btnCancel.Content = label;
            btnCancel.Visibility = Visibility.Visible;
            _cancellationCallback = callback;
            return this;
        }

        public ConfirmationPopup WithoutCancellation()
        {
            btnCancel.Visibility = Visibility.Collapsed;
            _cancellationCallback = null;
            return this;
        }

        public Task Show(TaskCompletionSource<bool> taskCompletionSource)
        {
            _taskCompletionSource = taskCompletionSource;
            Visibility = Visibility.Visible;
            return taskCompletionSource.Task;
        }

        private void Close(Action callback, bool result)
        {
            Visibility = Visibility.Collapsed;
            try
            {
                if (callback != null)
                {
                    callback();
                }
            }
            catch (Exception ex)
            {
                LoggerFactory.Logger.LogError(ex);
            }

            _taskCompletionSource.TrySetResult(result);
        }

        private void Confirm_Click(object sender, RoutedEventArgs e)
        {
            Close(_confirmationCallback, true);
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            Close(_cancellationCallback, false);
        }
    }
}

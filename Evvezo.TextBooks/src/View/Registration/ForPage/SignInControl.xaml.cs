/*
 * A WPF sign-in form collects an email and password, checks them against validation rules once the
 * terms checkbox is ticked, and passes them to the application's registration manager on a
 * background task. The control binds to itself. It subscribes to the manager's SignInCompleted
 * event on Loaded and unsubscribes on Unloaded, so results are handled only while it is loaded.
 * SignIn disables the inputs and shows a busy indicator. The completion handler, run back on the
 * dispatcher, shows an error and re-enables the inputs on failure, or leaves them disabled on
 * success. Two links open the forgot-password page in the system browser and a local terms page in
 * a separate window.
 */
using Evvezo.ContentDelivery.Registration;
using Evvezo.TextBooks.Reader;
using Evvezo.TextBooks.Reader.HtmlLinks;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Media;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace Evvezo.TextBooks.View.Registration.ForPage
{
    public sealed partial class SignInControl : UserControl, INotifyPropertyChanged
    {
        public static readonly DependencyProperty ButtonStyleProperty =
            DependencyProperty.Register("ButtonStyle", typeof (Style), typeof (SignInControl),
                                        new PropertyMetadata(null));

        /// <summary>
        /// Holds a Style with a null default; the wrapper below only stores and reads it.
        /// </summary>
        public static readonly DependencyProperty HyperlinkButtonProperty =
            DependencyProperty.Register("HyperlinkButton", typeof (Style), typeof (SignInControl),
                                        new PropertyMetadata(null));

        /// <summary>
        /// Supplies the RegistrationManager on Loaded and the connection status checked before each
        /// sign-in.
        /// </summary>
        private readonly ApplicationShell _app = ApplicationShell.Instance;
        private readonly ValidationUtils _validationUtils;
        private bool _canRegister;

        public SignInControl()
        {
            InitializeComponent();

            // This must come after InitializeComponent, because the named elements are null before
            // it. The email box's current border brush is captured as the normal brush, and red is
            // used for invalid fields.
            _validationUtils = new ValidationUtils(EmailWatermarkedTextBox.BorderBrush, new SolidColorBrush(Colors.Red),
                                                   MainGrid)
            {
                DependentByEmailElement = EmailWatermarkedTextBox
            };

            // Binding to itself lets XAML bindings such as CanRegister resolve against this
            // control.
            DataContext = this;

            // Subscription to the registration manager waits until Loaded, where the manager is
            // fetched.
            Loaded += SignInControl_Loaded;
            Unloaded += SignInControl_Unloaded;
        }

        public Style ButtonStyle
        {
            get { return (Style) GetValue(ButtonStyleProperty); }
            set
            {
                SetValue(ButtonStyleProperty, value);
                // The style reaches SignInButton only when assigned through this setter; a value
                // set with SetValue on ButtonStyleProperty does not pass through here.
                SignInButton.Style = ButtonStyle;
            }
        }

        public Style HyperlinkButton
        {
            get { return (Style) GetValue(HyperlinkButtonProperty); }
            set { SetValue(HyperlinkButtonProperty, value); }
        }

        /// <summary>
        /// Recomputed by ValidateControlState before every sign-in attempt; PropertyChanged is
        /// raised on every set, even when the value is unchanged.
        /// </summary>
        public bool CanRegister
        {
            get { return _canRegister; }
            set
            {
                _canRegister = value;
                OnPropertyChanged("CanRegister");
            }
        }

        /// <summary>
        /// Assigned from the app shell on Loaded; SignIn skips the call while it is null.
        /// </summary>
        public RegistrationManager RegistrationManager { get; set; }

        private void EmailWatermarkedTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            var emailWatermarkedTextBox = sender as WatermarkedTextBox;
            if (emailWatermarkedTextBox == null) return;

            emailWatermarkedTextBox.Focus();
            // Selecting everything on focus lets new typing replace the previous email.
            emailWatermarkedTextBox.SelectAllText();
        }

        private void EmailWatermarkedTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            ValidateEmailTextBox();
        }

        private void ForgotPasswordHyperlink_Click(object sender, RoutedEventArgs e)
        {
            string forgotPasswordUrl = AppResources.AppResourceManager.Instance.ForgotPasswordURL;

            // BeginInvoke queues the cache removal and browser launch at Normal priority, so the
            // click handler returns before the browser starts.
            Dispatcher.BeginInvoke(new Action(() =>
                                              {
                                                  Common.Utils.RemoveBrowserCache(forgotPasswordUrl);
                                                  // UseShellExecute hands the URL to the shell, which
                                                  // opens it in the default browser instead of
                                                  // treating it as an executable.
                                                  Process.Start(new ProcessStartInfo(forgotPasswordUrl) { UseShellExecute = true });
                                              })
                                   , System.Windows.Threading.DispatcherPriority.Normal, null);
        }

        private void PasswordWatermarkedPasswordBox_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter in the password box follows the same path as the button, including validation.
            if (e.Key == Key.Return)
            {
                SignIn();
            }
        }

        private void PasswordWatermarkedPasswordBox_LostFocus(object sender, RoutedEventArgs e)
        {
            ValidatePasswordBox();
        }

        private void PasswordWatermarkedPasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
        }

        private void RegistrationManager_SignInCompleted(object sender, OperationCompletedArgs args)
        {
            // The manager may raise the event off the UI thread, so every control update is
            // marshalled through the dispatcher.
            Dispatcher.InvokeAsync(() =>
                                   {
                                       if (args.Result != true)
                                       {
                                           // The message is the failure title, a blank line, then
                                           // the retry text with the support number substituted
                                           // into its format placeholder.
                                           OnErrorTextBlock.Text = AppResources.AppResourceManager.Instance.ErrorTitle_SignInFailed + Environment.NewLine +
                                               Environment.NewLine + string.Format(AppResources.AppResourceManager.Instance.ErrorMessage_TrySignInAgain, AppResources.AppResourceManager.Instance.EvvezoSupportNumber);
                                           OnErrorTextBlock.Visibility = Visibility.Visible;
                                       }
       
                                       // On success the inputs stay disabled; on failure they are
                                       // re-enabled for another try.
                                       ControlsToDisable.IsEnabled = args.Result != true;
                                       BusyIndicator.ToggleBusyIndicator(false);
                                   });
        }

        private void SignInButton_Click(object sender, RoutedEventArgs e)
        {
            SignIn();
        }

        private void SignInControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                // Move focus within the parent Dispatcher.
                Task.Run(() => 
                {
                    // Reaching the dispatcher from a pool thread makes MoveFocus run as a separate
                    // operation after the visibility change has been processed, not inside it.
                    this.Dispatcher.Invoke(() => 
                    {
                        this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    }); 
                });
            }
        }

        private void SignInControl_Loaded(object sender, RoutedEventArgs e)
        {
            RegistrationManager = _app.RegistrationManager;
            // Removing before adding keeps a single handler if Loaded fires more than once, for
            // example when the control is re-parented.
            RegistrationManager.SignInCompleted -= RegistrationManager_SignInCompleted;
            RegistrationManager.SignInCompleted += RegistrationManager_SignInCompleted;
            // Clears a busy indicator that may still be showing from an earlier attempt.
            BusyIndicator.ToggleBusyIndicator(false);
        }

        private void SignInControl_Unloaded(object sender, RoutedEventArgs e)
        {
            RegistrationManager.SignInCompleted -= RegistrationManager_SignInCompleted;
        }

        private void TermsOfUseCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // Checked can fire while InitializeComponent is still building the tree, before
            // SignInButton is assigned, hence the null check.
            if (SignInButton != null)
                SignInButton.IsEnabled = AgreeToTerms.IsChecked ?? false;
        }

        private void TermsOfUseHyperlink_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            string directoryPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // The terms page is a local HTML file under Assets\html beside the executing assembly,
            // opened through a file URI built from that absolute path.
            var termsAndConditionsUrl = new Uri(string.Format("{0}\\Assets\\html\\windowsTerms.htm", directoryPath));

            // A new window, owned by the main window, is created on each click; HideOnClose false
            // means closing it does not just hide it.
            var htmlLinksWindow = new HtmlLinksWindow
            {
                HideOnClose = false,
                Owner = Application.Current.MainWindow
            };
            htmlLinksWindow.DisplayBackButton(false);
            htmlLinksWindow.Show(termsAndConditionsUrl, false, false);
        }

        /// <summary>
        /// An ArgumentException thrown by a subscriber is logged and swallowed; any other exception
        /// propagates to the caller.
        /// </summary>
        private void OnPropertyChanged(string info)
        {
            PropertyChangedEventHandler handler = PropertyChanged;

            if (handler != null)
            {
                try
                {
                    var args = new PropertyChangedEventArgs(info);
                    handler(this, args);
                }
                catch (ArgumentException ex)
                {
                    Misc.LoggerFactory.Logger.LogError(ex);
                }
            }
        }

        /// <summary>
        /// Being async void, callers cannot await it; failures thrown by the sign-in call are
        /// handled in the catch below.
        /// </summary>
        private async void SignIn()
        {
            ValidateControlState();

            if (!CanRegister) return;

            // Hides the error from a previous attempt before trying again.
            OnErrorTextBlock.Visibility = Visibility.Collapsed;

            // When offline, only a toast is shown; the inputs stay enabled and no sign-in call is
            // made.
            if (!_app.InternetConnectionAvailable)
            {
                Misc.ToastHelper.DisplayTextToastWithHeaderAndBody(AppResources.AppResourceManager.Instance.ErrorTitle_InternetRequired, AppResources.AppResourceManager.Instance.ErrorMessage_InternetRequired);
            }
            else
            {
                try
                {
                    if (RegistrationManager != null)
                    {
                        ControlsToDisable.IsEnabled = false;
                        // Values are read on the UI thread before Task.Run, because the controls
                        // cannot be accessed from a pool thread.
                        string email = EmailWatermarkedTextBox.Text;
                        string pass = PasswordWatermarkedPasswordBox.Password;

                        BusyIndicator.ToggleBusyIndicator(true);
                        // The outcome is reported through SignInCompleted, not through this await.
                        await Task.Run(() => RegistrationManager.SignIn(email, pass));
                    }
                }
                catch (Exception ex)
                {
                    Misc.LoggerFactory.Logger.LogError(ex);
                    // Restores the form so the user can retry after an exception from the sign-in
                    // call.
                    ControlsToDisable.IsEnabled = true;
                    BusyIndicator.ToggleBusyIndicator(false);
                }
            }
        }

        private void ValidateControlState()
        {
            // An indeterminate (null) checkbox counts as unchecked, and ValidateAll runs only when
            // the box is ticked, because && stops at the first false.
            bool state = AgreeToTerms.IsChecked.GetValueOrDefault() &&
                              _validationUtils != null && _validationUtils.ValidateAll();
            CanRegister = state;
        }

        private void ValidateEmailTextBox()
        {
            // Field highlighting is skipped until the terms are accepted.
            if (AgreeToTerms.IsChecked.GetValueOrDefault() && _validationUtils != null)
                _validationUtils.ValidateFields(EmailWatermarkedTextBox);
        }

        private void ValidatePasswordBox()
        {
            if (AgreeToTerms.IsChecked.GetValueOrDefault() && _validationUtils != null)
                _validationUtils.ValidateFields(PasswordWatermarkedPasswordBox);
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;


        #endregion

    }
}

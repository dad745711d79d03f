/*
 * Wraps a password box and a watermark element named blk in a user control. Typing shows or hides
 * blk, and the control re-raises the change as its own PasswordChanged event. Three dependency
 * properties hold the watermark text and the two styles, and their wrappers also raise
 * PropertyChanged. The constructor makes the control its own data context, and the border methods
 * pass their values straight to the inner box.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
namespace Evvezo.TextBooks.View.Registration
{
    /// <summary>
    /// Interaction logic for WatermarkedPasswordBox.xaml
    /// </summary>
    public sealed partial class WatermarkedPasswordBox : UserControl, System.ComponentModel.INotifyPropertyChanged, IValidationErrorEnabled
    {

        /// <summary>
        /// The default is null, so there is no watermark text until one is assigned.
        /// </summary>
        public static readonly DependencyProperty WatermarkTextProperty =
          DependencyProperty.Register("WatermarkText",
          typeof(string),
          typeof(WatermarkedPasswordBox),
          new PropertyMetadata(null)
          );
        public static readonly DependencyProperty WatermarkStyleDependencyProperty =
       DependencyProperty.Register(
      "WatermarkStyle",
      typeof(Style),
      typeof(WatermarkedPasswordBox),
      new PropertyMetadata(null)
      );
        public static readonly DependencyProperty TextBoxStyleDependencyProperty =
        DependencyProperty.Register(
       "TextBoxStyle",
       typeof(Style),
       typeof(WatermarkedPasswordBox),
       new PropertyMetadata(null)
       );
        public event RoutedEventHandler PasswordChanged;
        /// <summary>
        /// PropertyChanged fires only when this setter is called from code; values coming from
        /// bindings, styles or markup go through SetValue directly and raise no notification.
        /// </summary>
        public Style WatermarkStyle
        {
            get { return (Style)GetValue(WatermarkStyleDependencyProperty); }
            set
            {
                SetValue(WatermarkStyleDependencyProperty, value);
                OnPropertyChanged("WatermarkStyle");
            }
        }
        public Style TextBoxStyle
        {
            get { return (Style)GetValue(TextBoxStyleDependencyProperty); }
            set
            {
                SetValue(TextBoxStyleDependencyProperty, value);
                OnPropertyChanged("TextBoxStyle");
            }

        }

        public string WatermarkText
        {
            get { return (string)GetValue(WatermarkTextProperty); }
            set
            {
                SetValue(WatermarkTextProperty, value);
                OnPropertyChanged("WatermarkText");
            }
        }
        /// <summary>
        /// Read-only: the value lives only in the inner password box, so callers read it here and
        /// cannot set it through the control.
        /// </summary>
        public string Password { get { return txtPassword.Password; } }

        public WatermarkedPasswordBox()
        {
            InitializeComponent();
            // Binding paths inside the control then resolve against the control's own properties.
            this.DataContext = this;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string info)
        {
            // The handler is copied first, so an unsubscribe between the null check and the call
            // cannot leave a null delegate to invoke.
            var propertyChanged = PropertyChanged;
            if (propertyChanged != null)
            {
                // An ArgumentException thrown by a subscriber is logged with the whole exception
                // and then swallowed, so the setter that raised it still completes.
                try
                {
                    propertyChanged(this, new PropertyChangedEventArgs(info));
                }
                catch (ArgumentException ex)
                {
                    Misc.LoggerFactory.Logger.LogError(ex);
                }
            }
        }
        private void TxtPassword_OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            PasswordBox passwordBox = sender as PasswordBox;
            // For example, typing "a" collapses blk, and deleting back to empty makes it visible
            // again.
            if (!string.IsNullOrEmpty(passwordBox.Password))
            {
                blk.Visibility = Visibility.Collapsed;
            }
            else
            {
                blk.Visibility = Visibility.Visible;
            }
            if (PasswordChanged != null)
            {
                // The sender becomes this control rather than the inner box, and the original
                // event args are passed through unchanged.
                PasswordChanged(this, e);
            }
        }
        /// <summary>
        /// Only the inner box's border changes; no property-change notification is raised here.
        /// </summary>
        public void SetBorder(Brush BorderBrush)
        {
            this.txtPassword.BorderBrush = BorderBrush;
        }
        public void SetBorderThicknes(Thickness t)
        {
            this.txtPassword.BorderThickness = t;
        }
    }
}

/*
 * Wraps a text box with a watermark in a user control and exposes the inner box's text, maximum
 * length and select-all through the control's own members. The text-change and tap handlers
 * re-raise their events as the control's TextChanged and TextBoxGotFocus, with the control as
 * sender. Watermark text and the two styles are dependency properties whose wrappers also raise
 * PropertyChanged. The border methods change the inner box and raise PropertyChanged as well. The
 * constructor makes the control its own data context.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
namespace Evvezo.TextBooks.View.Registration
{
    /// <summary>
    /// Interaction logic for WatermarkedTextBox.xaml
    /// </summary>
    public sealed partial class WatermarkedTextBox : System.Windows.Controls.UserControl, System.ComponentModel.INotifyPropertyChanged, IValidationErrorEnabled
    {

        public static readonly DependencyProperty WatermarkTextDependencyProperty =
         DependencyProperty.Register("WatermarkText",
         typeof(string),
         typeof(WatermarkedTextBox),
         new PropertyMetadata(null)
         );
        public static readonly DependencyProperty WatermarkStyleDependencyProperty =
       DependencyProperty.Register(
      "WatermarkStyle",
      typeof(Style),
      typeof(WatermarkedTextBox),
      new PropertyMetadata(null)
      );
        public static readonly DependencyProperty TextBoxStyleDependencyProperty =
        DependencyProperty.Register(
       "TextBoxStyle",
       typeof(Style),
       typeof(WatermarkedTextBox),
       new PropertyMetadata(null)
       );
        public event TextChangedEventHandler TextChanged;
        public event RoutedEventHandler TextBoxGotFocus;

        public Boolean SkipValidation { get; set; }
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

        /// <summary>
        /// As with the style wrappers, the notification fires only when this setter is called from
        /// code, not when the value comes from a binding or style.
        /// </summary>
        public string WatermarkText
        {
            get { return (string)GetValue(WatermarkTextDependencyProperty); }
            set
            {
                SetValue(WatermarkTextDependencyProperty, value);
                OnPropertyChanged("WatermarkText");
            }
        }

        /// <summary>
        /// Pure pass-through: nothing is stored on this control, so the value is always whatever
        /// the inner text box currently holds.
        /// </summary>
        public string Text { get { return this.txtFirstName.Text; } set { this.txtFirstName.Text = value; } }

        /// <summary>
        /// On a WPF TextBox a value of zero means no length limit.
        /// </summary>
        public int MaxLength { get { return this.txtFirstName.MaxLength; } set { this.txtFirstName.MaxLength = value; } }

        public WatermarkedTextBox()
        {
            this.InitializeComponent();
            this.DataContext = this;
        }

        private void UIElement_OnTapped(object sender, RoutedEventArgs e)
        {
            // The handler is copied first, so an unsubscribe after the null check cannot leave a
            // null delegate to invoke.
            var handler = TextBoxGotFocus;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// The inner box's change arguments are forwarded as they are, but the sender seen by
        /// subscribers is this control.
        /// </summary>
        private void TextBox_TextChanged_1(object sender, TextChangedEventArgs e)
        {
            var handler = TextChanged;
            if (handler != null)
            {
                handler(this, e);
            }

        }

        public void SelectAllText()
        {
            txtFirstName.SelectAll();
        }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Unlike the password variant, only the message of a subscriber's ArgumentException is
        /// logged, and the exception is then swallowed.
        /// </summary>
        private void OnPropertyChanged(string info)
        {
            var propertyChanged = PropertyChanged;
            if (propertyChanged != null)
            {
                try
                {
                    propertyChanged(this, new PropertyChangedEventArgs(info));
                }
                catch (ArgumentException ex)
                {
                    Misc.LoggerFactory.Logger.LogError(ex.Message);
                }
            }
        }
        public void SetBorder(Brush BorderBrush)
        {
            this.txtFirstName.BorderBrush = BorderBrush;
            // The name raised is "BorderBrush" even though the change is made on the inner box and
            // not on this control's own BorderBrush.
            OnPropertyChanged("BorderBrush");

        }
        public void SetBorderThicknes(Thickness t)
        {
            this.txtFirstName.BorderThickness = t;
            // The name raised is "BorderThickness" even though the thickness is set on the inner
            // box and not on this control.
            OnPropertyChanged("BorderThickness");
        }
    }
}

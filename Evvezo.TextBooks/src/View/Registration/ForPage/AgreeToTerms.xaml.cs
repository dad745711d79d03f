/*
 * Shows an agreement sentence around a hyperlink next to a checkbox, and re-raises the checkbox's
 * Checked and the hyperlink's preview mouse-up as the control's own events with the control as
 * sender. Setting TextFormat splits it at the "XXXX" marker into the text before and after the
 * link. The constructor makes the control its own DataContext.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Evvezo.TextBooks.View.Registration.ForPage
{
    /// <summary>
    /// Interaction logic for AgreeToTerms.xaml
    /// </summary>
    public partial class AgreeToTerms : UserControl
    {
        /// <summary>
        /// Only TextFormat has a change callback. HiperlinkText and IsChecked just store values.
        /// </summary>
        public static readonly DependencyProperty TextFormatProperty = DependencyProperty.Register("TextFormat", typeof (string), typeof (AgreeToTerms),
                                                                                                   new PropertyMetadata(null, PropertyChangedCallback));
        public static readonly DependencyProperty HiperlinkTextProperty = DependencyProperty.Register("HiperlinkText", typeof (string), typeof (AgreeToTerms),
                                                                                                   new PropertyMetadata(null));

        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register("IsChecked", typeof (bool?), typeof(AgreeToTerms), new PropertyMetadata(default(bool?)));

        public event RoutedEventHandler TermsOfUseChecked;
        public event EventHandler<MouseButtonEventArgs> TermsOfUseHyperlinkClicked;

        public string TextFormat
        {
            get { return (string) GetValue(TextFormatProperty); }
            set { SetValue(TextFormatProperty, value);  }
        }

        public string HiperlinkText
        {
            get { return (string) GetValue(HiperlinkTextProperty); }
            set { SetValue(HiperlinkTextProperty, value); }
        }

        public bool? IsChecked
        {
            get { return (bool?) GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        public AgreeToTerms()
        {
            InitializeComponent();
            // Bindings that name no source resolve against this control's properties.
            DataContext = this;
        }

        private void TermsOfUseCheckBox_OnChecked(object sender,
                                                   RoutedEventArgs e)
        {
            // If nothing is subscribed, the checkbox event is dropped.
            if (TermsOfUseChecked != null)
            {
                TermsOfUseChecked(this, e);
            }
        }

        /// <summary>
        /// This is raised on the preview mouse-up for any button, and the original routed args are
        /// passed on unchanged.
        /// </summary>
        private void TermsOfUseHyperlink_OnPreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (TermsOfUseHyperlinkClicked != null)
            {
                TermsOfUseHyperlinkClicked(this, e);
            }
        }

        private static void PropertyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var control = dependencyObject as AgreeToTerms;
            if (control == null)
            {
                return;
            }

            string newValue = dependencyPropertyChangedEventArgs.NewValue.ToString();
            string[] splitText = newValue.Split(new[] { "XXXX" }, StringSplitOptions.RemoveEmptyEntries);
            if (splitText.Length > 0)
            {
                control.FirstTextBlock.Text = splitText[0];
            }
            // If there is only one piece, the second block keeps its earlier text. Pieces after
            // the second are ignored.
            if (splitText.Length > 1)
            {
                control.SecondTextBlock.Text = splitText[1];
            }
        }
    }
}

using System;
using System.Windows;
using System.Windows.Controls;

namespace Evvezo.TextBooks.Reader
{
    /// <summary>
    /// The modal the reader shows after the first highlight is made: the kinds of highlights,
    /// closed with OK.
    /// </summary>
    public partial class FirstTimeHighlightInfo : UserControl
    {
        public event EventHandler OnFirstTimeHighlightInfoClosed;

        public FirstTimeHighlightInfo()
        {
            InitializeComponent();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            var handler = OnFirstTimeHighlightInfoClosed;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}

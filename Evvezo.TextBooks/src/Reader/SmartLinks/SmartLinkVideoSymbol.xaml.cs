using System.Windows;

namespace Evvezo.TextBooks.Reader.SmartLinks
{
    /// <summary>
    /// Interaction logic for SmartLinkVideoSymbol.xaml
    /// </summary>
    public sealed partial class SmartLinkVideoSymbol
    {
        /// <summary>
        /// Icon control with no logic beyond loading its markup.
        /// </summary>
        public SmartLinkVideoSymbol()
        {
            InitializeComponent();
        }
    }
}

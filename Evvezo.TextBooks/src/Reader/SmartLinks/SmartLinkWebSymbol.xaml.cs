using System.Windows;

namespace Evvezo.TextBooks.Reader.SmartLinks
{
    /// <summary>
    /// Interaction logic for SmartLinkWebSymbol.xaml
    /// </summary>
    public sealed partial class SmartLinkWebSymbol
    {
        /// <summary>
        /// Icon control with no logic beyond loading its markup.
        /// </summary>
        public SmartLinkWebSymbol()
        {
            InitializeComponent();
        }
    }
}

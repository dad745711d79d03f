/*
 * Code-behind for a user control defined entirely in XAML; construction just loads the markup.
 */
using System.Windows.Controls;

namespace Evvezo.TextBooks.Reader.SmartLinks
{
    /// <summary>
    /// Interaction logic for SmartLinkGlossarySymbol.xaml
    /// </summary>
    public sealed partial class SmartLinkGlossarySymbol : UserControl
    {
        public SmartLinkGlossarySymbol()
        {
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for a user control whose look comes wholly from its XAML; the constructor only loads
 * that markup.
 */
using System.Windows.Controls;

namespace Evvezo.TextBooks.Reader.SmartLinks
{
    /// <summary>
    /// Interaction logic for SmartLink3DSymbol.xaml
    /// </summary>
    public sealed partial class SmartLink3DSymbol : UserControl
    {
        public SmartLink3DSymbol()
        {
            InitializeComponent();
        }
    }
}

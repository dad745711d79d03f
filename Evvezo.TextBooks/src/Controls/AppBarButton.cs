using System.Windows.Controls;

namespace Evvezo.TextBooks.Controls
{
    /// <summary>
    /// A button of the top and bottom app bars.
    /// </summary>
    public class AppBarButton : Button
    {
    }
}

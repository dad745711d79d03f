using System.Windows.Controls;

namespace Evvezo.TextBooks.Controls
{
    /// <summary>
    /// A button of the highlight context menu.
    /// </summary>
    public class HighlightPopupButton : Button
    {
    }
}

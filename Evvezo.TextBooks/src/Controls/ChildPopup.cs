using System.Windows.Controls.Primitives;

namespace Evvezo.TextBooks.Controls
{
    /// <summary>
    /// The popup that holds the highlight context menu.
    /// </summary>
    public class ChildPopup : Popup
    {
    }
}

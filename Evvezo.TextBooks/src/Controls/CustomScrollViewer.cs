namespace Evvezo.TextBooks.Controls
{
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// The custom class with integrate onto the scroll viewer control in order not allow the scroll in main panel.
    /// </summary>
    public class CustomScrollViewer : ScrollViewer
    {
        /// <summary>
        /// Base is not called, so the wheel never scrolls this viewer and the event is left
        /// unhandled, bubbling to ancestors.
        /// </summary>
        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
        }
    }
}

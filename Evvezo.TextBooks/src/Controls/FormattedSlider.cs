using System.Windows.Controls;

namespace Evvezo.TextBooks.Controls
{
    /// <summary>
    /// The page scrubber of the bottom app bar.
    /// </summary>
    public class FormattedSlider : Slider
    {
    }
}

using System.Windows;
using System.Windows.Media;

namespace Evvezo.TextBooks.View.Registration
{
    /// <summary>
    /// An input box that shows a validation error through its border.
    /// </summary>
    public interface IValidationErrorEnabled
    {
        void SetBorder(Brush BorderBrush);

        void SetBorderThicknes(Thickness t);
    }
}

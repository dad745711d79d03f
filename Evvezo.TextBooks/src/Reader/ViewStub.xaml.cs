/*
 * A placeholder control that holds at most one child: Inflate adds an element to the Placeholder
 * panel only when it holds none, and Deflate removes it again.
 */
using System.Windows;
using System.Windows.Controls;

namespace Evvezo.TextBooks.Reader
{
    public sealed partial class ViewStub : UserControl
    {
        public ViewStub()
        {
            InitializeComponent();
        }

        public UIElement Element { get; private set; }

        public void Inflate(UIElement element)
        {
            // A second Inflate is ignored until Deflate runs.
            if (Element != null)
            {
                return;
            }
            Placeholder.Children.Add(element);
            Element = element;
        }

        public void Deflate()
        {
            if (Element == null)
            {
                return;
            }
            Placeholder.Children.Remove(Element);
            Element = null;
        }
    }
}

using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;

namespace Evvezo.TextBooks.Controls
{
    /// <summary>
    /// A popup that does not stay in front of other programs. WPF shows a popup in a topmost window
    /// of its own; this one takes the topmost flag off that window each time it opens.
    /// </summary>
    public class PopupNonTopmost : Popup
    {
        private static readonly IntPtr HwndNoTopmost = new IntPtr(-2);
        private const uint SwpNoSize = 0x0001;
        private const uint SwpNoMove = 0x0002;
        private const uint SwpNoActivate = 0x0010;

        [DllImport("user32.dll")]
        private static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, uint uFlags);

        protected override void OnOpened(EventArgs e)
        {
            var source = PresentationSource.FromVisual(Child) as HwndSource;
            if (source != null)
            {
                SetWindowPos(source.Handle, HwndNoTopmost, 0, 0, 0, 0, SwpNoMove | SwpNoSize | SwpNoActivate);
            }
            base.OnOpened(e);
        }
    }
}

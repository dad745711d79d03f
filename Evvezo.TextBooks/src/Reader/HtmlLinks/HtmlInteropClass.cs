/*
 * Provides a COM-visible notify method that sets the main window's title to the given string, and
 * an event-args type carrying a leaving Uri.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;

namespace Evvezo.TextBooks.Reader.HtmlLinks
{
    public class NavigatingEventArgs : EventArgs
    {
        public Uri LeavingUri { get; set; }
    }

    [ComVisible(true)]
    public class HtmlInteropClass
    {
        public void notify(string SomeValue)
        {
            ((MainWindow)Application.Current.MainWindow).Title = SomeValue;
        }
    }
}

/*
 * Bottom app bar control that keeps its view model in DataContext, so XAML bindings and the
 * ViewModel property share one object.
 */
using DataViewModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Evvezo.TextBooks.WebViewer
{
    public partial class WebViewerPageBottomAppBar : UserControl
    {
        #region ViewModel
        public WebViewerViewModel ViewModel
        {
            // Yields null when DataContext is unset or holds another type, because the as cast
            // does not throw.
            get { return this.DataContext as WebViewerViewModel; }
            set { this.DataContext = value; }
        }
        #endregion

        #region Constructor
        public WebViewerPageBottomAppBar(WebViewerViewModel viewModel)
        {
            this.InitializeComponent();
            this.ViewModel = viewModel;
        }
        #endregion
    }
}

using System.Windows.Controls;
using DataViewModel;

namespace Evvezo.TextBooks.WebViewer
{
    /// <summary>
    ///     Interaction logic for WebViewerPageTopAppBar.xaml
    /// </summary>
    public partial class WebViewerPageTopAppBar : UserControl

    {
        /// <summary>
        ///     Construct a base topAppBar for the WebViewer module.
        /// </summary>
        public WebViewerPageTopAppBar(WebViewerViewModel viewModel)
        {
            InitializeComponent();
            // Stored as the DataContext so bindings in this control's XAML resolve against the
            // viewer's state.
            ViewModel = viewModel;
        }

        /// <summary>
        ///     Gets or sets the ViewModel that corresponds to our DataContext.
        /// </summary>
        public WebViewerViewModel ViewModel
        {
            // Returns null rather than throwing when the DataContext holds anything other than a
            // WebViewerViewModel.
            get { return DataContext as WebViewerViewModel; }
            set { DataContext = value; }
        }
    }
}

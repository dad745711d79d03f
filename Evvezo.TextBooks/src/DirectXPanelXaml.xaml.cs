/*
 * A WPF panel that keeps the model renderer passed to its constructor and then builds the content
 * declared in its XAML through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace Evvezo.TextBooks
{
    /// <summary>
    /// Interaction logic for mainpage.xaml
    /// </summary>
    public sealed partial class DirectXPanelXaml : System.Windows.Controls.Panel
    {
        private ModelRenderer modelRenderer;

        public DirectXPanelXaml(ModelRenderer modelRenderer)
        {
            this.modelRenderer = modelRenderer;
            this.InitializeComponent();
          
        }
    }
}

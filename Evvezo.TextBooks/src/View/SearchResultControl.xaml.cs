/*
 * A WPF user control that loads its XAML layout and exposes one bindable DataTemplate property,
 * ContentImageTemplate, which starts as null.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Evvezo.TextBooks.View
{
    /// <summary>
    /// Interaction logic for SearchResultControl.xaml
    /// </summary>
    public partial class SearchResultControl : UserControl
    {
        public static readonly DependencyProperty ContentImageTemplateProperty =
                DependencyProperty.Register("ContentImageTemplate", typeof(DataTemplate), typeof(SearchResultControl), new PropertyMetadata(null));

        /// <summary>
        /// XAML and bindings call GetValue and SetValue directly and skip this wrapper, so logic
        /// added to the accessors would not always run.
        /// </summary>
        public DataTemplate ContentImageTemplate
        {
            get { return (DataTemplate)GetValue(ContentImageTemplateProperty); }
            set { SetValue(ContentImageTemplateProperty, value); }
        }

        public SearchResultControl()
        {
            // Loads the XAML layout; named elements exist only after this call.
            this.InitializeComponent();
        }


    }
}

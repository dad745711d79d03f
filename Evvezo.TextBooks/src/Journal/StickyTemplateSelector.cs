/*
 * Chooses one of six sticky-note data templates from a colour string by matching it against the
 * known sticky colours. The matched colour's highlight type selects the template, and any
 * unmatched colour or unlisted type falls back to the yellow template. The templates are plain
 * properties filled in by whoever declares the selector.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using DataViewModel;

namespace Evvezo.TextBooks.Journal
{
    public class StickyTemplateSelector : DependencyObject, IValueConverter
    {
        /// <summary>
        /// Holds the colour matched by the most recent Convert call; each call overwrites it,
        /// including with null when nothing matches.
        /// </summary>
        protected StickyColor StickyColor { get; set; }

        public DataTemplate YellowTemplate { get; set; }
        public DataTemplate BlueTemplate { get; set; }
        public DataTemplate GreenTemplate { get; set; }
        public DataTemplate RedTemplate { get; set; }
        public DataTemplate PinkTemplate { get; set; }
        public DataTemplate PurpleTemplate { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Compares the exact string form of the bound value with each colour's
            // BackgroundColor, so text that differs in case or format finds no match.
            StickyColor = StickyColorModel.StikcyColors.FirstOrDefault(p => p.BackgroundColor.Equals(value.ToString()));
            if (StickyColor != null)
            {
                switch (StickyColor.HighlightType)
                {
                    case HighlightType.Yellow:
                        return YellowTemplate;
                    case HighlightType.Green:
                        return GreenTemplate;
                    case HighlightType.Blue:
                        return BlueTemplate;
                    case HighlightType.Pink:
                        return PinkTemplate;
                    case HighlightType.Red:
                        return RedTemplate;
                    case HighlightType.Purple:
                        return PurpleTemplate;
                    default:
                        // A highlight type not listed above still gets a template rather than
                        // null.
                        return YellowTemplate;
                }
            }

            // No colour matched the value, so yellow is used as the default.
            return YellowTemplate;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way binding is supported: a template cannot be turned back into a colour.
            return null;
        }
    }
}

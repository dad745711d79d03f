/*
 * Picks a DataTemplate for a highlight from a bound value. The value's string form is matched
 * against the Color of each entry in HighlightColorModel.HighlightColors. The matching entry's
 * HighlightType then selects one of the template properties, and a value with no match gets
 * GlobalTemplate. The lookup result is stored in HighlightColor, so that property holds the entry
 * from the latest Convert call.
 */
using DataViewModel;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Evvezo.TextBooks.View
{
    public class HighlightImageTemplateConverter : DependencyObject, IValueConverter
    {
        protected HighlightColor HighlightColor { get; set; }

        public System.Windows.DataTemplate YellowTemplate { get; set; }
        public System.Windows.DataTemplate BlueTemplate { get; set; }
        public System.Windows.DataTemplate GreenTemplate { get; set; }
        public System.Windows.DataTemplate RedTemplate { get; set; }
        public System.Windows.DataTemplate PinkTemplate { get; set; }
        public System.Windows.DataTemplate PurpleTemplate { get; set; }
        public System.Windows.DataTemplate GlobalTemplate { get; set; }

        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value throws at ToString here, and when several entries share a Color, the
            // first one in the list wins.
            HighlightColor = HighlightColorModel.HighlightColors.FirstOrDefault(p => p.Color.Equals(value.ToString()));
            if (HighlightColor != null)
            {
                switch (HighlightColor.HighlightType)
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
                    // A HighlightType other than the six listed falls back to YellowTemplate, not
                    // GlobalTemplate.
                    default:
                        return YellowTemplate;
                }
            }
            return GlobalTemplate;
        }

        /// <summary>
        /// Conversion runs one way only, and converting back always yields null.
        /// </summary>
        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}

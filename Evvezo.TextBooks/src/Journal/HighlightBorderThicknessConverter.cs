/*
 * Turns any bound value into a border thickness, so a highlight border is drawn only when a value
 * is present: null gives a zero-width border and anything else gives a 4-unit border.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Evvezo.TextBooks.Journal
{
    public class HighlightBorderThicknessConverter : IValueConverter
    {
        private readonly Thickness EmptyThickness = new Thickness(0);
        private readonly Thickness NonEmptyThickness = new Thickness(4);

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null ? NonEmptyThickness : EmptyThickness;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

/*
 * Converts a string key bound from XAML into its entry in
 * DataViewModel.Common.weblinkImageFactory. It returns the key itself when the key is empty, the
 * map is null or the key is absent. Only one-way binding is supported.
 */
using System;
using System.Windows.Data;
using DataViewModel;

namespace Evvezo.TextBooks.Journal.Helper
{
    public class WeblinkImageValueConverter : IValueConverter
    {

            object IValueConverter.Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                var key = value as string;
                if (!string.IsNullOrEmpty(key) && DataViewModel.Common.weblinkImageFactory != null && DataViewModel.Common.weblinkImageFactory.ContainsKey(key))
                {
                    return DataViewModel.Common.weblinkImageFactory[key];
                }

                // A non-string value gives null through the as cast, so null is returned.
                return key;
            }

            object IValueConverter.ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                throw new NotSupportedException();
            }

        }
}

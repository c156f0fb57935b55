/*
 * Combines an expanded flag and an item count from a multi-binding into a Visibility, showing the
 * element only when the area is expanded and holds more than one item.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Briradex.PoolBar.Area.Material
{
    public class ExpandedCountToVisibility : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Visibility result = Visibility.Collapsed;
            // If either binding is still unset the result is Collapsed; otherwise values[0] must
            // be a bool and values[1] an int. For example true with 2 gives Visible, while true
            // with 1 or false with 5 gives Collapsed.
            if (DependencyProperty.UnsetValue != values[0] && DependencyProperty.UnsetValue != values[1])
            {
                bool isExpanded = (bool)values[0];
                int count = (int)values[1];

                if (isExpanded && count > 1)
                {
                    result = Visibility.Visible;
                }
            }
            return result;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

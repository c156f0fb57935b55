/*
 * Inverts a bool into a WPF Visibility for bindings: true hides the element as Collapsed and false
 * shows it as Visible. ConvertBack reverses this, mapping Collapsed to true and any other
 * Visibility, Hidden included, to false.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Bravenia.UI.ResourceLoad
{
    /// <summary>
    /// bool型を、Visible型に変換する
    /// </summary>
    [ValueConversion(typeof(bool), typeof(System.Enum))]
    public class BooleanToVisibleConverter : IValueConverter
    {
        #region IValueConverter メンバ

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The unboxing cast throws on a null or non-bool value, so the binding source must
            // supply a real bool.
            bool t = (bool)value;
            Visibility output = Visibility.Collapsed;
            if (t)
            {
                output = Visibility.Collapsed;
            }
            else
            {
                output = Visibility.Visible;
            }
            return (object)output;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Visibility tvalue = (Visibility)value;
            // Only Collapsed reads back as true, so a Hidden target is reported as false.
            if (Visibility.Collapsed == tvalue)
            {
                return true;
            }
            return false;
        }

        #endregion
    }
}

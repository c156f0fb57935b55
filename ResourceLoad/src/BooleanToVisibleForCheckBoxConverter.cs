/*
 * Maps a bool to Visibility directly, as used for check box state: true gives Visible and false
 * gives Collapsed, and ConvertBack reverses it.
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
    public class BooleanToVisibleForCheckBoxConverter : IValueConverter
    {
        #region IValueConverter メンバ

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The unboxing cast throws on a null or non-bool value.
            bool t = (bool)value;
            Visibility output = Visibility.Collapsed;
            if (t)
            {
                output = Visibility.Visible;
            }
            else
            {
                output = Visibility.Collapsed;
            }
            return (object)output;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Visibility tvalue = (Visibility)value;
            // Only Visible round-trips to true; Collapsed and Hidden both come back as false, so a
            // Hidden target reads as unchecked.
            if (Visibility.Visible == tvalue)
            {
                return true;
            }
            return false;
        }

        #endregion
    }
}

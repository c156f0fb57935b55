/*
 * Converts a bool binding value to a visibility name: true gives "Visible" and false gives
 * "Hidden", which keeps the item's layout space. Conversion is one-way only.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Bravenia.UI.Base
{
    public class BDJTreeViewItemVisibilityConverter : IValueConverter
    {

        private const string m_Visibility_Visible = "Visible";
        private const string m_Visibility_Hidden = "Hidden";
        private const string m_Visibility_Collapsed = "Collapsed";

        public BDJTreeViewItemVisibilityConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Unboxing throws InvalidCastException for a non-bool value and NullReferenceException
            // for null.
            bool bFlag = (bool)value;
            if (bFlag)
            {
                return m_Visibility_Visible;
            }
            return m_Visibility_Hidden;

        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

    }
}

/*
 * Converts a bound bool into a WPF Visibility for one-way bindings; converting back is not
 * supported.
 */
using System;

using System.Windows;
using System.Windows.Data;

using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;


using System.Globalization;
using Bravenia.UI.Base.PreviewInlineEdit;

namespace Bravenia.UI.Base
{
    public class BoolToVisibilityConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // True gives Visible and false gives Hidden, which keeps the element's layout space. A
            // null or non-bool value makes the cast throw.
            if ((bool)value)
                return Visibility.Visible;
            else
                return Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }

        #endregion
    }
}

/*
 * Binding converter that returns true for every input; ConvertBack throws NotSupportedException,
 * so it works only in one-way bindings.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace Bravenia.UI.Base
{
    public class BoolConverter : IValueConverter
    {
        #region Methods
        #region IValueConverter Members

        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            return true;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
        #endregion
    }
}

/*
 * Converts a bound value to a bool for WPF binding: true for a non-empty string, false otherwise.
 * ConvertBack throws NotSupportedException, so only one-way bindings can use it.
 */
using System;
using System.Windows.Data;

namespace Briradex.PoolBar.Area.BackgroundMusic
{
    public class ConvertFilePathToBool : IValueConverter
    {
        #region IValueConverter メンバ

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool param = true;

            // The as cast yields null for a non-string value, which then counts as empty and gives
            // false.
            string targetPath = value as string;
            
            if (string.IsNullOrEmpty(targetPath))
            {
                param = false;
            }

            return param;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}

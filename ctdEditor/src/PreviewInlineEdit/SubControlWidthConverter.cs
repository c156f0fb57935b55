/*
 * Multi-binding converter that scales a width: the first value times the second, divided by the
 * fourth, plus a fixed 1.5. Every value must be a boxed double or the casts throw, and ConvertBack
 * returns null.
 */
using System;
using System.Windows.Data;
using System.Windows;
using Bravenia.Utility;

namespace Bravenia.UI.Base.PreviewInlineEdit
{
    class SubControlWidthConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double controlMaxWidth = (double)values[0];
            double controlActualWidth = (double)values[1];
            double unusedWidth = (double)values[2];
            double controlDefaultWidth = (double)values[3];
            
            // Example: 200 × 50 / 100 + 1.5 = 101.5.
            return (controlMaxWidth * controlActualWidth / controlDefaultWidth) + rate ;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        static readonly double rate = 1.5;
    }
}

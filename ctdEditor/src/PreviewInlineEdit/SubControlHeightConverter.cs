using System;
using System.Windows.Data;

namespace Bravenia.UI.Base.PreviewInlineEdit
{
    /// <summary>
    /// Height of a control nested in another, as SubControlWidthConverter gives its width: values
    /// are four boxed doubles (stored height, image height, grid height, root height); the grid
    /// height is not used.
    /// </summary>
    class SubControlHeightConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double controlMaxHeight = (double)values[0];
            double controlActualHeight = (double)values[1];
            double unusedHeight = (double)values[2];
            double controlDefaultHeight = (double)values[3];

            return (controlMaxHeight * controlActualHeight / controlDefaultHeight) + rate;
        }

        /// <summary>
        /// One-way conversion only.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        static readonly double rate = 1.5;
    }
}

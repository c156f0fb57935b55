/*
 * Multi-value converter that returns leftMargin × horizontalOffset ÷ width + 2, taken from the
 * first, second and fourth bound values, and supports only the forward conversion.
 */
using System;
using System.Windows.Data;

namespace Bravenia.UI.Base.PreviewInlineEdit
{
    /// <summary>
    /// ControlWidthConverter
    /// </summary>
    class ControlWidthConverter : IMultiValueConverter
    {
        static readonly double rate = 2.0;

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                double leftMargin = (double)values[0];
                double horizontalOffset = (double)values[1];
                double verticalOffset = (double)values[2];
                double width = (double)values[3];

                // Example: margin 10, offset 30 and width 100 give 10 × 30 / 100 + 2 = 5.
                return ((leftMargin * horizontalOffset) / width) + rate;
            }
            catch
            {
                // A value that is not a boxed double, or fewer than four values, makes a cast or
                // index throw, and the converter then returns null.
                return null;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}

/*
 * Returns a fixed height of 62 or 48 by comparing the bound double with a 4:3 ratio threshold.
 */
using System;
using System.Windows.Data;

namespace Briradex.PoolBar.Area.Material
{
    public class VideoHeightConverter : IValueConverter
    {
        /// <summary>
        /// Sits just above 4/3, so an exact 4:3 value (1.33333...) still takes the 62 branch.
        /// </summary>
        private const double Aspact_4_3 = 1.333334;

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double result = 0;
            double width = (double)value;
            // The value must be a boxed double; for example 1.3333 gives 62 and 1.7778 gives 48.
            if (width <= Aspact_4_3)
            {
                result = 62d;
            }
            else
            {
                result = 48d;
            }
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

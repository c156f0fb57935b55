/*
 * Binding converter that maps an aspect ratio to a width: 109 for ratios up to about 4:3 and 112
 * for wider ones.
 */
using System;
using System.Windows.Data;

namespace Briradex.PoolBar.Area.Material
{
    public class VideoWidthConverter : IValueConverter
    {
        #region IValueConverter 成員
        private const double Aspact_4_3 = 1.333334;
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double type = 0;
            double ASPACT = (double)value;

            // A ratio of 1.333 gives 83 + 26 = 109, while 16:9 (about 1.778) gives 86 + 26 = 112.
            // The value must be a boxed double or the cast throws.
            if (ASPACT <= Aspact_4_3)
                type = 83;
            else
                type = 86;
            return type + 26;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}

/*
 * Turns a bound aspect ratio into a width, returned as a boxed double: 83 for ratios up to about
 * 4:3 and 86 for wider ones. Conversion back is not supported.
 */
using System;
using System.Windows.Data;

namespace Briradex.PoolBar.Area.Material
{
    public class OpenVideoWidthConverter : IValueConverter
    {
        //アスペクト4:3の値
        private const double Aspact_4_3 = 1.333334;

        #region IValueConverter メンバ

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double newValue = 0.0;
            // Unboxing needs a double source, so an int or null value throws here.
            double aspect = (double)(value);

            // Example: exactly 4/3 (1.3333…) is below the threshold and gives 83, while 1.5 gives
            // 86.
            if ( aspect <= Aspact_4_3 )
            {
                newValue = 83;
            }
            else
            {
                newValue = 86;
            }
            return newValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}

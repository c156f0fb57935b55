/*
 * Turns a bound aspect ratio into a margin. Ratios up to about 4:3 get a top margin of 93 and
 * wider ones 86, with a fixed right margin of 13. Conversion back is not supported.
 */
using System;
using System.Windows.Data;
using System.Windows;


namespace Briradex.PoolBar.Area.Material
{
    public class ButtonMarginConverter : IValueConverter
    {
        //アスペクト4:3の値
        private const double Aspact_4_3 = 1.333334;

        #region IValueConverter メンバ

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double newValue = 0.0;
            // The binding source must be a boxed double, because unboxing any other type or null
            // throws.
            double aspect = (double)(value);

            // Example: 1.25 is at or below the threshold and yields Thickness(0, 93, 13, 0), while
            // 16/9 ≈ 1.778 yields Thickness(0, 86, 13, 0).
            if ( aspect <= Aspact_4_3 )
            {
                newValue = 93;
            }
            else
            {
                newValue = 86;
            }

            return new Thickness( 0, newValue, 13, 0 );
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}

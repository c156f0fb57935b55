/*
 * Value converter that turns a video aspect ratio into a margin. Ratios up to about 4:3 get a -7
 * offset at the top or the bottom, and wider ratios get no margin. The binding chooses the side
 * through the converter parameter. The conversion is one-way.
 */
namespace Briradex.PoolBar.Area.Material
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;

    /// <summary>
    /// VideoTopAndBottomMarginConverterの実装
    /// </summary>
    public class VideoTopAndBottomMargin: IValueConverter
    {
        /// <summary>
        /// Slightly above 4/3 (1.33333…), so an exact 4:3 ratio still counts as narrow.
        /// </summary>
        private const double Aspact_4_3 = 1.333334;
        /// <summary>
        /// VideoTopAndBottomMargin
        /// </summary>
        /// <param name="value">アスペクト比</param>
        /// <param name="targetType">不使用</param>
        /// <param name="parameter">"Top"なら上側、それ以外は下側</param>
        /// <param name="culture">不使用</param>
        /// <returns>Margin</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Thickness result;
            string value2 = parameter as string;
            // The value must be a boxed double and the parameter a non-null string; any other
            // input throws here or at the Equals call.
            double doubleValue = (double)value;
            if (value2.Equals("Top"))
            {
                // For example, 1.3333 (4:3) with "Top" gives a -7 top margin, while 1.778 (16:9)
                // gives zero on both sides.
                if (doubleValue <= Aspact_4_3)
                {
                    result = new Thickness(0, -7, 0, 0);
                }
                else
                {
                    result = new Thickness(0, 0, 0, 0);
                }
            }
            else
            {
                if (doubleValue <= Aspact_4_3)
                {
                    result = new Thickness(0, 0, 0, -7);

                }
                else
                {
                    result = new Thickness(0, 0, 0, 0);
                }

            }
            return result;
        }

        /// <summary>
        /// 逆変換はサポートしない
        /// </summary>
        /// <param name="value">未使用</param>
        /// <param name="targetType">未使用</param>
        /// <param name="parameter">未使用</param>
        /// <param name="culture">未使用</param>
        /// <returns>未使用</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way bindings are supported.
            throw new NotSupportedException();
        }
    }
}

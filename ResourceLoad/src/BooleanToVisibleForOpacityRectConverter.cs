/*
 * Same bool-to-opacity mapping as the other opacity converter, but with a stronger dim: true gives
 * 1.0 and false gives 0.3. ConvertBack treats anything near 1.0 as true.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Bravenia.UI.ResourceLoad
{
    /// <summary>
    /// 値 bool
    /// 戻り値 double
    /// </summary>
    [ValueConversion(typeof(bool), typeof(System.Enum))]
    public class BooleanToVisibleForOpacityRectConverter : IValueConverter
    {
        #region 定数
        /// <summary>
        /// 最小不透明度
        /// </summary>
        private const double MIN_OPACITY = 0.3;
        /// <summary>
        /// デフォルト不透明度
        /// </summary>
        private const double MAX_OPACITY = 1.0;
        /// <summary>
        /// 数値誤差範囲 0.1
        /// </summary>
        private const double NUM = 0.1;
        #endregion

        #region IValueConverter メンバ

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool t = (bool)value;
            double output = MAX_OPACITY;
            if (!t)
            {
                // A false input yields 0.3, which ConvertBack later reads as false because 1.0 -
                // 0.3 = 0.7 is beyond NUM.
                output = MIN_OPACITY;
            }
            return (object)output;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double tvalue = (double)value;
            // The band is symmetric, so values slightly above 1.0 count too. For example, 1.05
            // gives -0.05, which is within -0.1..0.1, so true; 0.85 gives 0.15, so false.
            if (MAX_OPACITY - tvalue >= -NUM && MAX_OPACITY - tvalue <= NUM)
            {
                return true;
            }
            return false;
        }

        #endregion
    }
}

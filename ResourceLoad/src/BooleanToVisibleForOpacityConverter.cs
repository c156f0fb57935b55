/*
 * Turns a bool into an opacity for bindings: true gives full opacity 1.0 and false gives the
 * dimmed 0.6. ConvertBack reads an opacity back as a bool within a tolerance.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Bravenia.UI.ResourceLoad
{
    [ValueConversion(typeof(bool), typeof(System.Enum))]
    public class BooleanToVisibleForOpacityConverter : IValueConverter
    {
        #region 定数
        /// <summary>
        /// 最小不透明度
        /// </summary>
        private const double MIN_OPACITY = 0.6;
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
                output = MIN_OPACITY;
            }
            return (object)output;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The bound value must be a boxed double; null or a boxed int throws on unboxing.
            double tvalue = (double)value;
            // Any opacity within NUM of MAX_OPACITY counts as true, so a value that is not exactly
            // 1.0 still matches. For example, 0.95 gives 1.0 - 0.95 = 0.05, inside ±0.1, so true;
            // 0.6 gives 0.4, outside, so false.
            if (MAX_OPACITY - tvalue >= -NUM && MAX_OPACITY - tvalue <= NUM)
            {
                return true;
            }
            return false;
        } 

        #endregion
    }
}

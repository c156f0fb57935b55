/*
 * Multi-value converter that turns an edge rectangle given in image pixels into a Thickness placed
 * over the scaled image on screen. Each edge is scaled by the ratio of the displayed panel size to
 * the image size, shifted by half the gap between the root panel and that panel, and reduced by a
 * correction of 1.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Bravenia.UI.Base.PreviewInlineEdit
{
    /// <summary>
    /// Binding的converter，只是计算Control的Margin属性
    /// </summary>
    internal class ControlMarginConverter : IMultiValueConverter
    {
        #region constant fields

        /// <summary>
        /// 上边界位置的校正系数
        /// </summary>
        private static readonly double rate_top = 1;

        /// <summary>
        /// 左边界位置的校正系数
        /// </summary>
        private static readonly double rate_left = 1;

        /// <summary>
        /// 右边界位置的校正系数
        /// </summary>
        private static readonly double rate_right = 1;

        /// <summary>
        /// 底边界位置的校正系数
        /// </summary>
        private static readonly double rate_bottom = 1;

        #endregion

        #region IMultiValueConverter 成员

        /// <summary>
        /// Expects ten doubles in fixed order: left, top, right, bottom, panel width and height,
        /// root width and height, image width and height; a short array or a non-double value
        /// throws and the catch returns null.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                double left = (double)values[0];
                double top = (double)values[1];
                double right = (double)values[2];
                double bottom = (double)values[3];
                double edpPanelActualWidth = (double)values[4];
                double edpPanelActualHeight = (double)values[5];
                double rootPanelActualWidth = (double)values[6];
                double rootPanelActualHeight = (double)values[7];
                double imgActualWidth = (double)values[8];
                double imgActualHeight = (double)values[9];

                // Example: root width 800, panel width 600, image width 1200 and left 300 give 100
                // + 300 * 600 / 1200 - 1 = 249.
                left = (Math.Abs(rootPanelActualWidth - edpPanelActualWidth) / 2.0) + ((left * edpPanelActualWidth) / imgActualWidth) - rate_left;
                top = (Math.Abs(rootPanelActualHeight - edpPanelActualHeight) / 2.0) + ((top * edpPanelActualHeight) / imgActualHeight) - rate_top;
                right = (Math.Abs(rootPanelActualWidth - edpPanelActualWidth) / 2.0) + ((right * edpPanelActualWidth) / imgActualWidth) - rate_right;
                bottom = (Math.Abs(rootPanelActualHeight - edpPanelActualHeight) / 2.0) + ((bottom * edpPanelActualHeight) / imgActualHeight) - rate_bottom;

                return new Thickness(left, top, right, bottom);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// One-way only; nothing is converted back.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}

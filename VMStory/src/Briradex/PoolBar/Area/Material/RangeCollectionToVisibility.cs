/*
 * Shows an element only when the bound string holds text other than a placeholder string. Null,
 * empty and non-string values, and text that equals the resource string for key TRAY_LIST_05_1
 * once both are trimmed, give Collapsed. Anything else gives Visible. The comparison is exact and
 * case-sensitive.
 */
using System;
using System.Text;
using System.Windows.Data;
using System.Windows;
using PbResource;

namespace Briradex.PoolBar.Area.Material
{
    public class RangeCollectionToVisibility : IValueConverter
    {
        #region IValueConverter メンバ

        /// <summary>
        /// コンバート
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The resource string is looked up on every conversion and trimmed, so padding in it
            // cannot defeat the comparison below.
            string noFileStr = StringLoader.GlobalStringLoader.GetString( "TRAY_LIST_05_1" ).Trim();

            // This initial value is always overwritten, so the result is only ever Visible or
            // Collapsed.
            Visibility vis = Visibility.Hidden;

            // The as-cast turns any non-string value into null, which then falls through to
            // Collapsed.
            string strDraationRange = value as string;
            // Whitespace-only text passes the first two tests. It is then compared in trimmed
            // (empty) form against the trimmed resource string.
            if ( ( null != strDraationRange ) &&
                 ( !string.IsNullOrEmpty( strDraationRange ) ) &&
                 ( ! strDraationRange.Trim().Equals( noFileStr ) ) )
            {
                vis = Visibility.Visible;
            }
            else
            {
                vis = Visibility.Collapsed;
            }
            
            return vis;
        }

        /// <summary>
        /// 逆コンバート
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}

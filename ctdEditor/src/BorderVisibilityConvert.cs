/*
 * Shows a border only while no image is bound. Any value that is not a BitmapSource, including
 * null, gives Visible, and an actual bitmap gives Hidden, which keeps the border's layout space.
 * The conversion is one-way, and ConvertBack throws NotSupportedException.
 */
#region using
using System;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using System.Windows;
#endregion


namespace Bravenia.UI.Base
{
    /// <summary>
    /// 枠線の表示を行うかどうかを判別する
    /// </summary>
    internal class BorderVisibilityConvert : IValueConverter
    {
        #region IValueConverter メンバ

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // 枠線の表示を行うかどうかを判別する
            BitmapSource source = value as BitmapSource;

            if (source == null)
            {
                return Visibility.Visible;
            }

            return Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}

/*
 * Maps a bound value to background visibility. The value's string form is compared with "0" using
 * the current culture, so "0" keeps the background Visible, while "1" or "2", which sort after it,
 * collapse it.
 */
#region using
using System;
using System.Windows.Data;
using System.Windows;
using Temujin.Model;
#endregion


namespace Bravenia.UI.Base
{
    /// <summary>
    /// 背景の表示を行うかを判別する
    /// </summary>
    internal class BackgroundVisibilityConverter : IValueConverter
    {
        #region IValueConverter メンバ

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must not be null, since ToString is called on it directly.
            string index = value.ToString();
            if (string.Compare(index, "0") > 0)
            {
                return Visibility.Collapsed;
            }
            return Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}

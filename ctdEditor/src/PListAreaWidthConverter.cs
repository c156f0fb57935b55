/*
 * A WPF value converter that narrows a bound width for the play-list area by a fixed margin.
 * Converting back is not supported.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// 再生リスト表示エレメントの幅を調整するコンバータ
    /// </summary>
    public class PListAreaWidthConverter : IValueConverter
    {
        // 再生リストのマージン部分の幅
        private const int MARGIN_WIDTH = 24;

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a boxed double, or the cast throws. For example, 300 gives 276.
            return (double)value - MARGIN_WIDTH;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

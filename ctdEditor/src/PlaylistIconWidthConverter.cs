/*
 * Maps a slider value to a playlist icon width, using a curve that reaches ICON_MAXWIDTH minus 2
 * at the top of the slider range.
 */
using System;
using System.Windows.Data;

namespace Bravenia.UI.Base
{
    
    class PlaylistIconWidthConverter : IValueConverter
    {
        private const double ICON_MAXWIDTH = 18;
        private const double SLIDER_MINWIDTH = 73;
        private const double SLIDER_MAXWIDTH = 119;
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double sliderValue = ((double)value) - 6;
            // Example: a value of 125 gives 119, so the denominator is 73 and the result is 18 − 2
            // = 16. A value of 79 gives 73, so the denominator is 119 and the result is about
            // 11.04 − 2 = 9.04.
            double n = (ICON_MAXWIDTH * 73) / (SLIDER_MAXWIDTH - sliderValue + SLIDER_MINWIDTH) - 2;
            return n;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

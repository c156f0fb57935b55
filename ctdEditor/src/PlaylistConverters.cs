/*
 * Holds WPF value converters for the playlist and album views. All of them are one-way:
 * ConvertBack throws NotSupportedException, so they must only be used in one-way bindings.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Bravenia.UI.Base
{
    public class PlaylistWidthConverter : IMultiValueConverter
    {
        private const int PLAYLIST_ICON_WIDTH = 31;
        private const int HScrollBar_WIDTH = 18;

        /// <summary>
        /// values[0] must be a boxed double and values[1] a Visibility, or the casts throw. For
        /// example, a width of 200 gives 151 when the scrollbar is Visible (200-31-18) and 169
        /// otherwise.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            double width = (double)values[0];
            if ((Visibility)values[1] == Visibility.Visible)
            {
                return width - PLAYLIST_ICON_WIDTH - HScrollBar_WIDTH;
            }
            return width - PLAYLIST_ICON_WIDTH;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public class PlaylistOpacityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns 1 whatever the input, so every bound element is fully opaque.
            return 1;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    internal class OnlineAlbumWebEditIsTabStop : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // value must be a boxed int. Only -1 turns tab stops off, and any other index keeps
            // them on.
            if ((int)value == -1)
            {
                return false;
            }
            return true;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    internal class LastPlaylistIconVisibility : IValueConverter
    {
        private const string M_MAPDATUM_DATA = "WGS-84";

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The icon collapses only when the value's text equals M_MAPDATUM_DATA exactly. A null
            // value, or any other text, keeps it Visible.
            if (value != null && value.ToString() == M_MAPDATUM_DATA)
            {
                return Visibility.Collapsed;
            }
            return Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

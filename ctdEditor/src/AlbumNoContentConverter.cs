/*
 * Converts a bound value to a WPF Visibility so that a marker appears only for a PlaylistData
 * whose ContentsData is empty; only one-way use is supported.
 */
using System;
using System.Windows.Data;
using Temujin.Model;
using System.Windows;
using Bravenia.Model;

namespace Bravenia.UI.Base
{
    internal class AlbumNoContentConverter : IValueConverter
    {

        #region IValueConverter

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Non-PlaylistData or null input yields Collapsed; only an album with zero contents
            // shows the marker.
            PlaylistData d = value as PlaylistData;
            // The null test must come first, because the short-circuit && keeps ContentsData from
            // being read on a null value.
            if (d != null && d.ContentsData.Count == 0)
            {
                return Visibility.Visible;
            }
            else
            {
                // Collapsed rather than Hidden, so the marker also gives up its layout space.
                return Visibility.Collapsed;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Bindings using this converter must stay one-way.
            throw new NotSupportedException();
        }

        #endregion
    }
}

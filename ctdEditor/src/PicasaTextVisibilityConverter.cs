/*
 * Maps a bound value to visibility: hidden for PlaylistData whose ServiceType is Picasa, and
 * visible for anything else, including null; converting back throws.
 */
using System.Windows.Data;
using System.Globalization;
using System.Windows;
using Bravenia.Model;

namespace Bravenia.UI.Base {
    class PicasaTextVisibilityConverter : IValueConverter {
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture) {
            PlaylistData data = value as PlaylistData;
            // Hidden rather than Collapsed keeps the element's layout space.
            if (data !=  null && data.ServiceType == ServiceType.Picasa) {
                return Visibility.Hidden;
            } else {
                return Visibility.Visible;
            }
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture) {
            throw new System.NotSupportedException();
        }
    }

}

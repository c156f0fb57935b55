/*
 * Maps a storyboard height to a Visibility: the element is shown at 700 or more and collapsed
 * below that.
 */
using System;
using System.Windows.Data;
using System.Windows;

namespace Briradex.PoolBar.Area.Material
{
    public class HeightToHDVisibility : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Hidden is kept only for an unset value, so the element still takes its layout space
            // until a real height arrives.
            Visibility result = Visibility.Hidden;
            if (DependencyProperty.UnsetValue != value)
            {
                double storyBoardHeight = (double)value;
                // The value must be a boxed double; 700 gives Visible and 699.9 gives Collapsed.
                if (storyBoardHeight >= 700d)
                {
                    result = Visibility.Visible;
                }
                else
                {
                    result = Visibility.Collapsed;
                }
            }

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

/*
 * Picks one icon from a collection of playlist icons for display. The value must be a
 * Collection<PlaylistIcon>, and the converter parameter is a string holding a 1-based position. A
 * position in range returns a clone of that icon's BitmapSource. An out-of-range position returns
 * null, and a parameter that is not an integer makes int.Parse throw.
 */
using System;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using Temujin.Model;
using System.Collections.ObjectModel;
using Bravenia.Model;
namespace Bravenia.UI.Base
{
    /// <summary>
    /// Converter: collection of playlist icons to the icon at the position given by the parameter (1-based).
    /// </summary>
    public class PLIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string parameterString = parameter as string;
            int paramInt = int.Parse(parameterString);
            Collection<PlaylistIcon> collValue = (Collection<PlaylistIcon>)value;
            int iData = collValue.Count;

            // Example: with three icons, "2" returns the clone of element 1, while "0" or "4"
            // return null.
            if (paramInt > 0 && paramInt <= iData)
            {
                BitmapSource stored = collValue[paramInt - 1].Icon as BitmapSource;
                // A clone is returned rather than the stored icon. An icon that is not a
                // BitmapSource yields null.
                BitmapSource returnSource = stored == null ? null : stored.Clone();
                WeakReference wrSource = new WeakReference(returnSource);
                // The local variable still holds the clone while Target is read, so this round
                // trip returns the same clone.
                returnSource = (BitmapSource)wrSource.Target;
                return returnSource;
            }
            else
            {
                return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

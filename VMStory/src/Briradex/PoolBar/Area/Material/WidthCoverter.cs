/*
 * Value converter that returns a display width for an image: square or landscape images, and
 * values that are not an ImageSource, get the full 83, while portrait images are narrowed by their
 * width-to-height ratio.
 */
namespace Briradex.PoolBar.Area.Material
{
    using System;
    using System.Windows.Data;
    using System.Windows.Media;

    public class WidthCoverter : IValueConverter
    {
        private const int MaxWidth = 83;

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double dRetVal = MaxWidth;
            ImageSource source = value as ImageSource;

            if (source != null)
            {
                if (source.Width >= source.Height)
                {
                    dRetVal = MaxWidth;
                }
                else
                {
                    // Example: a 100 by 200 source gives 83 * 0.5 = 41.5.
                    dRetVal = MaxWidth * (source.Width / source.Height);
                }
            }

            return dRetVal;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only one-way bindings work, because ConvertBack throws.
            throw new NotImplementedException();
        }

        #endregion
    }
}

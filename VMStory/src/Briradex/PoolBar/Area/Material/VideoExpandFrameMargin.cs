/*
 * Binding converter that turns an image aspect ratio into a vertical margin. The parameter "Top"
 * gives a top margin and any other parameter a bottom one. Ratios up to 4:3 get a different offset
 * than wider ones.
 */
using System;
using System.Globalization;
using System.Windows;

namespace Briradex.PoolBar.Area.Material
{
    public class VideoExpandFrameMargin : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// Set just above 4/3 (1.33333…) so that an exact 4:3 ratio still falls in the narrow case.
        /// </summary>
        private const double Aspact_4_3 = 1.333334;

        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            Thickness margin;
            string position = parameter as string;
            double imageSouceAspact = (double)value;
            if (position.Equals("Top"))
            {
                // Example: 16:9 is about 1.78, above the limit, so Top gives 4 and the bottom case
                // gives 0. A 4:3 ratio gives -3 on top and -7 at the bottom.
                if (imageSouceAspact <= Aspact_4_3)
                {
                    margin = new Thickness(0, -3, 0, 0);
                }
                else
                {
                    margin = new Thickness(0, 4, 0, 0);
                }
            }
            else
            {
                if (imageSouceAspact <= Aspact_4_3)
                {
                    margin = new Thickness(0, 0, 0, -7);
                }
                else
                {
                    margin = new Thickness(0, 0, 0, 0);
                }
            }

            return margin;
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // Bindings that use this converter must be one-way; writing a value back throws.
            throw new NotSupportedException();
        }
    }
}

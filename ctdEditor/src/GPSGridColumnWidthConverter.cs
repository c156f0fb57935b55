using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using System.Globalization;
using System;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// Convert the width of the gps icon column to the width of the gps date column.
    /// </summary>
    class GPSGridColumnWidthConverter : IMultiValueConverter
    {
        //GPS_ICON_MARGIN is the margin of GPS icon.
        private const double GPS_ICON_MARGIN = 32 - 28;

        #region IMultiValueConverter Members

        /// <summary>
        /// Both values must be boxed doubles; an int or an unset value makes the cast throw.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            double actPcWidth = (double)values[0];
            double gpsIconColumnWidth = (double)values[1];
            // For example, a width of 300 with a 28-pixel icon column gives 300 - 28 - 4 = 268.
            return actPcWidth - gpsIconColumnWidth - GPS_ICON_MARGIN;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}

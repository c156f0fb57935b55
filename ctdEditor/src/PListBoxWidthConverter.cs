/*
 * One-way width converter that subtracts a 6-unit margin from a bound double, so 200 becomes 194.
 */
using System;
using System.Globalization;
using System.Windows.Data;
namespace Bravenia.UI.Base
{
	public class PListBoxWidthConverter : IValueConverter
	{
		private const int MARGIN_WIDTH = 6;
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// The bound value must be a boxed double, or the cast throws.
			double num = (double)value;
			return num - 6.0;
		}
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}

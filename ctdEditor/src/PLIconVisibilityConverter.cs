/*
 * Collapses an icon when the first bound value is true and shows it otherwise, ignoring the other
 * bound values; converting back is unsupported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
namespace Bravenia.UI.Base
{
	public class PLIconVisibilityConverter : IMultiValueConverter
	{
		private const string M_MAPDATUM_DATA = "WGS-84";
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			// A values[0] that is not a boxed bool throws on the cast.
			if ((bool)values[0])
			{
				return Visibility.Collapsed;
			}
			return Visibility.Visible;
		}
		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}

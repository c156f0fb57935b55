/*
 * Computes a text box width from a bound actual width, minus a fixed icon width and, when the
 * second bound value is Visible, a scroll bar width as well.
 */
using System ;
using System.Globalization ;
using System.Windows.Data ;
using System.Windows ;

namespace Bravenia.UI.Base
{
	internal class PListTextboxWidthConverter : IMultiValueConverter
	{
		const int PLAYLIST_ICON_WIDTH = 48 ;
		const int HScrollBar_WIDTH = 18 ;
		#region IMultiValueConverter Members

		public object Convert(object [] values , Type targetType , object parameter , CultureInfo culture )
		{
			double isActualWidth = (double)values[0] ;
			if( (Visibility)values[1] == Visibility.Visible)
			{
				// With an actual width of 300, this gives 300 - 48 - 18 = 234, or 252 when not
				// Visible.
				return( isActualWidth - PLAYLIST_ICON_WIDTH - HScrollBar_WIDTH ) ;
			}
			else
			{
				return( isActualWidth - PLAYLIST_ICON_WIDTH ) ;
			}
		}

		public object [] ConvertBack(object value , Type [] targetTypes , object parameter ,CultureInfo culture )
		{
			throw new NotSupportedException();
		}

		#endregion
	}
}

/*
 * Gives the current UI culture name and the current culture's date and time patterns, which the
 * display converters use to build culture-specific format strings.
 */
using System.Globalization;
namespace Bravenia.UI.Base
{
	public class LanguageLoader
	{
		public static string GetLanguageName()
		{
			// Reads CurrentUICulture, whereas the pattern getters below use
			// DateTimeFormatInfo.CurrentInfo, which follows CurrentCulture, so the two can differ.
			CultureInfo currentUICulture = CultureInfo.CurrentUICulture;
			return currentUICulture.Name;
		}
		public static string GetLanguageLongDateFormateString()
		{
			return DateTimeFormatInfo.CurrentInfo.LongDatePattern;
		}
		public static string GetLanguageLongTimeFormateString()
		{
			return DateTimeFormatInfo.CurrentInfo.LongTimePattern;
		}
		public static string GetLanguageShortDateFormateString()
		{
			return DateTimeFormatInfo.CurrentInfo.ShortDatePattern;
		}
		public static string GetLanguageShortTimeFormateString()
		{
			return DateTimeFormatInfo.CurrentInfo.ShortTimePattern;
		}
		public static string GetLanguageDateSeparator()
		{
			return DateTimeFormatInfo.CurrentInfo.DateSeparator;
		}
	}
}

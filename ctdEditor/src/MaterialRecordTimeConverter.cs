/*
 * Formats a material's record-time string to fit the available width. values[0] is the record
 * time, values[2] its fallback and values[1] the width. It tries three forms in turn: the full
 * short date with H:mm, then month/day with H:mm, then day only with H:mm. Each form is measured
 * with CharWidthConverter until one fits. Any parse or cast failure yields an empty string instead
 * of an exception.
 */
using System;
using System.Globalization;
using System.Text;
using System.Windows.Data;
namespace Bravenia.UI.Base
{
	[ValueConversion(typeof(double), typeof(string))]
	public class MaterialRecordTimeConverter : IMultiValueConverter
	{
		private const string YEAR = "yyyy";
		private const string DAY = "dd";
		private const string SHORT_DAY = "d";
		private const string TIME_FORMAT = "H:mm";
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			object result;
			try
			{
				string recordTime = (string)values[0];
				if (string.IsNullOrEmpty(recordTime))
				{
					recordTime = (string)values[2];
					if (string.IsNullOrEmpty(recordTime))
					{
						result = string.Empty;
						return result;
					}
				}
				// Keeps 20 units of margin, so a width of 120 leaves 100 for the text.
				double availableWidth = (double)values[1] - 20.0;
				string amMarker = "AM";
				string pmMarker = "PM";
				if (recordTime == null)
				{
					result = string.Empty;
					return result;
				}
				char[] separator = new char[]
				{
					'/',
					' ',
					':'
				};
				// For example "2011/03/05 14:07" splits into ["2011","03","05","14","07"], where
				// parts 0 to 2 are year, month and day and parts 3 and 4 are hour and minute;
				// fewer parts throw and end in the catch.
				string[] recordTimeParts = recordTime.Split(separator);
				DateTime dateTime = new DateTime(int.Parse(recordTimeParts[0]), int.Parse(recordTimeParts[1]), int.Parse(recordTimeParts[2]));
				// Rebuilds the text with the current culture's short date so that DateTime.Parse,
				// which also uses the current culture, can read it back with its hour and minute.
				string dateTimeText = dateTime.ToShortDateString() + " " + recordTimeParts[3] + ":" + recordTimeParts[4];
				DateTime date = DateTime.Parse(dateTimeText);
				string dateText = string.Empty;
				string formate = "{0}";
				int dateTextWidth = this.GetFullTimeWidth(formate, date, out dateText);
				// If even the month/day form is too wide, the third form is used without measuring
				// it.
				if ((double)dateTextWidth > availableWidth)
				{
					dateTextWidth = this.GetYearMonthTimeWidth(formate, date, out dateText);
					if ((double)dateTextWidth > availableWidth)
					{
						StringBuilder stringBuilder = new StringBuilder("{0:");
						stringBuilder.Append(this.GetShortDayPattern());
						stringBuilder.Append(" ");
						stringBuilder.Append("H:mm");
						stringBuilder.Append("}");
						dateText = string.Format(stringBuilder.ToString(), date);
					}
				}
				// Only one marker is replaced, and AM is checked first.
				if (dateText.Contains(amMarker))
				{
					dateText = dateText.Replace(amMarker, " ");
				}
				else
				{
					if (dateText.Contains(pmMarker))
					{
						dateText = dateText.Replace(pmMarker, " ");
					}
				}
				string displayText = string.Format(formate, dateText);
				if (string.IsNullOrEmpty(displayText))
				{
					result = string.Empty;
					return result;
				}
				result = displayText;
			}
			catch
			{
				result = string.Empty;
			}
			return result;
		}
		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			// Only one-way binding is supported.
			throw new Exception("The method or operation is not implemented.");
		}
		/// <summary>
		/// Removes "yyyy" and one adjacent separator from the short date pattern: "yyyy/MM/dd"
		/// becomes "MM/dd" and "M/d/yyyy" becomes "M/d". A pattern without "yyyy" falls back to
		/// "M/d".
		/// </summary>
		private string GetShortMonthDayPattern()
		{
			string shortDatePattern = LanguageLoader.GetLanguageShortDateFormateString();
			string monthDayPattern = string.Empty;
			int yearIndex = shortDatePattern.IndexOf("yyyy");
			string result;
			if (-1 == yearIndex)
			{
				result = "M/d";
			}
			else
			{
				if (yearIndex == 0)
				{
					monthDayPattern = shortDatePattern.Substring(5, shortDatePattern.Length - 5);
				}
				else
				{
					monthDayPattern = shortDatePattern.Substring(0, shortDatePattern.Length - 5);
				}
				result = monthDayPattern;
			}
			return result;
		}
		/// <summary>
		/// Keeps the culture's day padding in the narrowest form: "dd" if the short date pattern
		/// has two-digit days, otherwise "d".
		/// </summary>
		private string GetShortDayPattern()
		{
			string shortDatePattern = LanguageLoader.GetLanguageShortDateFormateString();
			string result = string.Empty;
			int twoDigitDayIndex = shortDatePattern.IndexOf("dd");
			if (-1 < twoDigitDayIndex)
			{
				result = "dd";
			}
			else
			{
				result = "d";
			}
			return result;
		}
		/// <summary>
		/// Builds a format such as "{0:M/d/yyyy H:mm}", which gives "3/5/2011 14:07", and returns
		/// the width of that text wrapped in formate.
		/// </summary>
		private int GetFullTimeWidth(string formate, DateTime date, out string strRedTime)
		{
			StringBuilder stringBuilder = new StringBuilder("{0:");
			stringBuilder.Append(LanguageLoader.GetLanguageShortDateFormateString());
			stringBuilder.Append(" ");
			stringBuilder.Append("H:mm");
			stringBuilder.Append("}");
			strRedTime = string.Format(stringBuilder.ToString(), date);
			return CharWidthConverter.GetCharWidth(string.Format(formate, strRedTime));
		}
		private int GetYearMonthTimeWidth(string formate, DateTime date, out string strRedTime)
		{
			StringBuilder stringBuilder = new StringBuilder("{0:");
			stringBuilder.Append(this.GetShortMonthDayPattern());
			stringBuilder.Append(" ");
			stringBuilder.Append("H:mm");
			stringBuilder.Append("}");
			strRedTime = string.Format(stringBuilder.ToString(), date);
			return CharWidthConverter.GetCharWidth(string.Format(formate, strRedTime));
		}
	}
}

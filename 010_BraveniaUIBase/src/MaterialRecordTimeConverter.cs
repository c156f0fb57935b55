using System;
using System.Globalization;
using System.Text;
using System.Windows.Data;
namespace Bravenia.UI.Base
{
	/// <summary>
	/// values[0] is the recording time string and values[2] a fallback used when it is empty.
	/// values[1] is the available width as a double, less a 20-unit allowance. The string is split
	/// on '/', ' ' and ':' into year, month, day, hour and minute. Any parse or cast failure yields
	/// an empty string.
	/// </summary>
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
				string text = (string)values[0];
				bool flag = string.IsNullOrEmpty(text);
				if (flag)
				{
					text = (string)values[2];
					bool flag2 = string.IsNullOrEmpty(text);
					if (flag2)
					{
						result = string.Empty;
						return result;
					}
				}
				double num = (double)values[1] - 20.0;
				string text2 = "AM";
				string text3 = "PM";
				bool flag3 = text == null;
				if (flag3)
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
				string[] array = text.Split(separator);
				DateTime dateTime = new DateTime(int.Parse(array[0]), int.Parse(array[1]), int.Parse(array[2]));
				string s = dateTime.ToShortDateString() + " " + array[3] + ":" + array[4];
				DateTime date = DateTime.Parse(s);
				string text4 = string.Empty;
				string formate = "{0}";
				// Tries the full culture short date plus H:mm first, then the month/day form, then
				// only the day, keeping the first that fits the width.
				int num2 = this.GetFullTimeWidth(formate, date, out text4);
				bool flag4 = (double)num2 > num;
				if (flag4)
				{
					num2 = this.GetYearMonthTimeWidth(formate, date, out text4);
					bool flag5 = (double)num2 > num;
					if (flag5)
					{
						StringBuilder stringBuilder = new StringBuilder("{0:");
						stringBuilder.Append(this.GetShortDayPattern());
						stringBuilder.Append(" ");
						stringBuilder.Append("H:mm");
						stringBuilder.Append("}");
						text4 = string.Format(stringBuilder.ToString(), date);
					}
				}
				// Removes any AM or PM marker left by the culture pattern, since time is shown as
				// 24-hour H:mm.
				bool flag6 = text4.Contains(text2);
				if (flag6)
				{
					text4 = text4.Replace(text2, " ");
				}
				else
				{
					bool flag7 = text4.Contains(text3);
					if (flag7)
					{
						text4 = text4.Replace(text3, " ");
					}
				}
				string text5 = string.Format(formate, text4);
				bool flag8 = string.IsNullOrEmpty(text5);
				if (flag8)
				{
					result = string.Empty;
					return result;
				}
				result = text5;
			}
			catch
			{
				result = string.Empty;
			}
			return result;
		}
		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new Exception("The method or operation is not implemented.");
		}
		/// <summary>
		/// Removes yyyy and one separator from the culture short date pattern. This assumes the
		/// year sits at the very start or end and the separator is one character, e.g. "yyyy/MM/dd"
		/// becomes "MM/dd". With no yyyy it falls back to "M/d".
		/// </summary>
		private string GetShortMonthDayPattern()
		{
			string languageShortDateFormateString = LanguageLoader.GetLanguageShortDateFormateString();
			string text = string.Empty;
			int num = languageShortDateFormateString.IndexOf("yyyy");
			bool flag = -1 == num;
			string result;
			if (flag)
			{
				result = "M/d";
			}
			else
			{
				bool flag2 = num == 0;
				if (flag2)
				{
					text = languageShortDateFormateString.Substring(5, languageShortDateFormateString.Length - 5);
				}
				else
				{
					text = languageShortDateFormateString.Substring(0, languageShortDateFormateString.Length - 5);
				}
				result = text;
			}
			return result;
		}
		/// <summary>
		/// Keeps the two-digit day when the culture pattern uses it.
		/// </summary>
		private string GetShortDayPattern()
		{
			string languageShortDateFormateString = LanguageLoader.GetLanguageShortDateFormateString();
			string result = string.Empty;
			int num = languageShortDateFormateString.IndexOf("dd");
			bool flag = -1 < num;
			if (flag)
			{
				result = "dd";
			}
			else
			{
				result = "d";
			}
			return result;
		}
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

/*
 * Turns a duration in milliseconds into a localized hours/minutes/seconds string for a
 * multi-binding, or an empty string for Movie and ReMultiplex content. The constructor loads two
 * display strings from StringLoader once. Convert pads each time part to two digits and places the
 * parts into the loaded movie format string. values[0] carries the duration and values[1] the
 * MediaFileType. The conversion is one-way.
 */
using System;
using Temujin.Model;
using Bravenia.UI.ResourceLoad;
using System.Windows.Data;
using Bravenia.Model;

namespace Bravenia.UI.Base
{
    public class ContentDurationInformationConverter : IMultiValueConverter
    {
        private const string MES_COMMON_NON_PROPERTY_DATA = "DISC_COMMON_NON_PROPERTY_DATA"; // {0}は当該コンテンツプロパティID情報取得不能
        private const string MOVIE_PROPERTY_ID = "Scr-2_STR_5-14";

        private string m_NotPreopertyDataInfo = string.Empty;
        private string m_MoviePrepertyInfo = string.Empty;
        /// <summary>
        /// The part is placed after a literal zero, so 7 becomes "07"; it is applied only to values
        /// below 10.
        /// </summary>
        private string TIME_FORMAT = "0{0}";

        private StringLoader m_StringLoader = new StringLoader();

        /// <summary>
        /// createor
        /// </summary>
        public ContentDurationInformationConverter()
        {
            if (m_StringLoader != null)
            {
                m_NotPreopertyDataInfo = m_StringLoader.GetString(MES_COMMON_NON_PROPERTY_DATA);
                // This loaded string is the format that Convert fills with hours, minutes and
                // seconds as arguments 0, 1 and 2.
                m_MoviePrepertyInfo = m_StringLoader.GetString(MOVIE_PROPERTY_ID);
            }
        }

        #region IMultiValueConverter メンバー

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // values[1] must be a boxed MediaFileType; any other type makes this cast throw.
            MediaFileType contentKind = (MediaFileType)values[1];
            if (contentKind == MediaFileType.Movie || contentKind == MediaFileType.ReMultiplex)
            {
                return string.Empty;
            }

            // Example: 3725999 ms gives msec 999, leaving 3725000 ms, which is 1 h 2 min 5 s and
            // formats as "01", "02", "05".
            Int64 milliseconds = System.Convert.ToInt64(values[0]);
            long msec = milliseconds % 1000;
            milliseconds -= msec;

            // Hours is the 0–23 hour component of the span, so whole days are not part of the
            // text.
            TimeSpan span = TimeSpan.FromMilliseconds(milliseconds);

            string hours=string.Empty,munites=string.Empty,seconds=string.Empty;
            if (span.Hours < 10)
            {
                hours = string.Format(TIME_FORMAT, span.Hours.ToString().Trim());
            }
            else
            {
                hours = span.Hours.ToString().Trim();
            }

            if (span.Minutes < 10)
            {
                munites = string.Format(TIME_FORMAT, span.Minutes.ToString().Trim());
            }
            else
            {
                munites = span.Minutes.ToString().Trim();
            }

            if (span.Seconds < 10)
            {
                seconds = string.Format(TIME_FORMAT, span.Seconds.ToString().Trim());
            }
            else
            {
                seconds = span.Seconds.ToString().Trim();
            }

            return string.Format(m_MoviePrepertyInfo, hours, munites, seconds);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // The binding is one-way, so converting back is refused.
            throw new NotSupportedException();
        }

        #endregion
    }
}

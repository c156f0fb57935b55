/*
 * Converts a bound value for display by putting a localized placeholder in place of a value that
 * is null or whose string form is empty; any other value is returned unchanged as the original
 * object, not as its string. The placeholder is read once per converter instance from StringLoader
 * under the DISC_COMMON_NON_PROPERTY_DATA key, and ConvertBack throws, so the binding works one
 * way only.
 */
namespace Bravenia.UI.Base
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using Bravenia.UI.ResourceLoad;

    public class FileInformationConverter : IValueConverter
    {
        #region const
        private const string MES_COMMON_NON_PROPERTY_DATA = "DISC_COMMON_NON_PROPERTY_DATA";
        private const string MOVIE_PROPERTY_ID = "Scr-2_STR_5-14";

        #endregion

        #region member

        private string m_NotPreopertyDataInfo = string.Empty;
        private string m_MoviePrepertyInfo = string.Empty;

        private StringLoader m_StringLoader = new StringLoader();
        #endregion

        #region ctor
        public FileInformationConverter()
        {
            if (m_StringLoader != null)
                m_NotPreopertyDataInfo = m_StringLoader.GetString(MES_COMMON_NON_PROPERTY_DATA);
        }
        #endregion

        #region implements IValueCongverter
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Convert.ToString returns an empty string for null, so both null and "" give the
            // placeholder. A value such as 0 becomes "0", passes the check, and is returned as the
            // original 0.
            string strValue = System.Convert.ToString(value);

            if (string.IsNullOrEmpty(strValue))
            {
                return m_NotPreopertyDataInfo;
            }
            else
            {
                return value;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}

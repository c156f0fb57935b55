using System.Windows.Data;
using System.Globalization;
using System;

namespace Bravenia.UI.Base
{
    using ResourceLoad;

    /// <summary>
    /// Convert a track's position （in list） to a  string fromat is like this : xxxx/yyyy.
    /// IConvert Interface of WPF to Convert Mutible value to single value
    /// </summary>
    public class NumericShowFormat : IMultiValueConverter
    {
        /// <summary>
        /// Resource key for a two-slot format string; slot 0 takes the position and slot 1 takes
        /// the count.
        /// </summary>
        private const string ID_FORMAT = "D_PRG_RETRIVING_ALBUMS_STR_4";
        string m_NumericFormat;
        private StringLoader m_StringLoader = new StringLoader();

        /// <summary>
        /// Constructor
        /// </summary>
        public NumericShowFormat()
        {
            // The string is read once in the constructor, so a changed format needs a new
            // converter instance.
            if (null != m_StringLoader)
            {
                m_NumericFormat = m_StringLoader.GetString(ID_FORMAT);
            }
        }

        /// <summary>
        /// Converting Method
        /// </summary>
        /// <param name="values"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            //source 0 : position of item
            //source 1 ：number of list items 
            if ((null != values[0]) && (null != values[1]))
            {
                // Both values are turned into strings first, so numeric format specifiers in the
                // resource have no effect. For example, 3 and 12 fill the two slots as "3" and
                // "12".
                return string.Format(m_NumericFormat, values[0].ToString(), values[1].ToString());
            }
            // Returning null while either binding is still unresolved leaves the target with its
            // null value.
            return null;

        }

        /// <summary>
        /// ConvertBack Not supported
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetTypes"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

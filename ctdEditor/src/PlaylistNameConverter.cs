/*
 * Builds the display name of a playlist from a multi-binding, where values[0] is a bool flag and
 * values[1] is the name. When the flag is true the name is inserted into a localized format
 * string; otherwise the name's own text is returned.
 */
using System;
using System.Windows.Data;
using Bravenia.Model;
using Bravenia.UI.ResourceLoad;



namespace Bravenia.UI.Base
{
    public class PlaylistNameConverter : IMultiValueConverter
    {
        StringLoader m_StringLoader = new StringLoader();
        string playlistName = string.Empty;

        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The format string is reloaded on each call and receives values[1] as its only format
            // argument.
            playlistName = m_StringLoader.GetString("D_EDPL_LIST_STR_4_1");

            if ((bool)values[0])
            {
                playlistName = string.Format(playlistName, values[1].ToString());
                return playlistName;
            }
            return values[1].ToString();

        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("The method or the operation is not implemented !");
        }

        #endregion
    }
}

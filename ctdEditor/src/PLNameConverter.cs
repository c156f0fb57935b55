/*
 * Value converter that turns a playlist icon collection into header text by joining each
 * PlaylistName with a trailing space, falling back to a localized message when there are none; it
 * works one way only.
 */
using System;
using Bravenia.UI.ResourceLoad;

namespace Bravenia.UI.Base
{
    public class PLNameConverter:System.Windows.Data.IValueConverter
    {
        #region "Message ID Definition"
        private const string MES_COMMON_NON_PROPERTY_DATA = "DISC_COMMON_NON_PROPERTY_DATA";
        #endregion
        private StringLoader m_StringLoader = new StringLoader();

        /// <summary>
        /// 将PlaylistIcon集合转化为Playlistname，用于ChoosedTitleTabControl的Header属性
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var plIconList = value as System.Collections.ObjectModel.Collection<Bravenia.Model.PlaylistIcon>;
            string headername = string.Empty;
            // A null value, a value that is not a Collection<PlaylistIcon>, and an empty
            // collection all take the resource-string branch.
            if (plIconList != null && plIconList.Count > 0)
            {
                for (int i = 0; i < plIconList.Count; i++)
                {
                    // Each name is followed by a space, so names "A" and "B" give "A B " with a
                    // trailing space.
                    headername = headername + plIconList[i].PlaylistName + " ";
                }
                return headername;
            }
            else
            {
                // The message comes from the string resources by this ID, so the text follows the
                // loaded resources.
                return m_StringLoader.GetString(MES_COMMON_NON_PROPERTY_DATA);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Bindings using this converter must be one-way; a write back throws.
            throw new NotSupportedException();
        }
    }
}

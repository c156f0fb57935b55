/*
 * Binding converter for a menu folder's text weight: bold when MenuFolderType is "PlayList", and
 * normal for any other type, for null, or for a value that isn't a DiscPreviewMenuFolder;
 * ConvertBack throws.
 */
using System;
using System.Windows.Data;
using System.Windows;
using System.Globalization;

namespace Bravenia.UI.Base
{
    public class MenuFolderFontWeightConverter : IValueConverter
    {
        private const string MENU_FOLDER_PLAYLIST = "PlayList";


        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return FontWeights.Normal;
            }
            Bravenia.Logic.DiscPreview.DiscPreviewMenuFolder tempData = value as Bravenia.Logic.DiscPreview.DiscPreviewMenuFolder;

            if (tempData == null)
            {
                return FontWeights.Normal;
            }
            // The == comparison is ordinal and case-sensitive, so "playlist" stays normal.
            if (tempData.MenuFolderType == MENU_FOLDER_PLAYLIST)
            {
                return FontWeights.Bold;

            }
            return FontWeights.Normal;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}

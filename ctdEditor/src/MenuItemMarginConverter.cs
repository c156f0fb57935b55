/*
 * Binding converter that turns a menu folder's Margin into a Thickness with only the top set; for
 * example, Margin 12 gives (0,12,0,0). Null input or a value that isn't a folder yields null, and
 * ConvertBack throws NotSupportedException.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Bravenia.UI.Base
{
    public class MenuItemMarginConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }
            Bravenia.Logic.DiscPreview.DiscPreviewMenuFolder tempData = value as Bravenia.Logic.DiscPreview.DiscPreviewMenuFolder;

            if (tempData == null)
            {
                return null;
            }
            // Left, right and bottom stay zero, so only the space above the item changes.
            System.Windows.Thickness tempthick = new System.Windows.Thickness() { Left=0,Top=tempData.Margin,Right=0,Bottom=0};
            return tempthick;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

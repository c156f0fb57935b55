using System.Windows;
using System.Windows.Controls;
using Bravenia.Model;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// The ItemStyleSelector determines lust view item style according to current
    /// </summary>
    public class ListViewItemStyleSelector : StyleSelector
    {
        private const string ThumbnailStyle = "DiskThumbnailMode";
        private const string DetailStyle = "DiskDetailMode";
        private const string HideThumbnailStyle = "HideDiskThumbnailMode";
        private const string HideDetailStyle = "HideDiskDetailMode";
        /// <summary>
        /// Overriden function which responsible for selecting the item style.
        /// </summary>
        /// <param name="item">Current listview item</param>
        /// <param name="container">Contain the listview item</param>
        /// <returns>Item style of listview according to conditions</returns>
        public override Style SelectStyle(object item, DependencyObject container)
        {
            ListView view = ItemsControl.ItemsControlFromItemContainer(container) as ListView;
            // Assumes a MediaFileProperty inside a ListView; any other item or container type
            // causes a null dereference.
            MediaFileProperty mediaFileProperty = item as MediaFileProperty;
            string styleName = null;

            //Show detail
            if (mediaFileProperty.PlayModel == DisplayModel.Detail)
            {
                if (!mediaFileProperty.IsThumbnailVisible)
                {
                    styleName = HideDetailStyle;
                    return view.FindResource(styleName) as Style;
                }
                else
                {
                    styleName = DetailStyle;
                    return view.FindResource(styleName) as Style;
                }
            }
            else
            {
                // Every mode other than Detail uses the thumbnail styles.
                if (!mediaFileProperty.IsThumbnailVisible)
                {
                    styleName = HideThumbnailStyle;
                }
                else
                {
                    styleName = ThumbnailStyle;
                }
                return view.FindResource(styleName) as Style;
            }
        }

    }
}

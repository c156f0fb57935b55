using System.Windows;
using System.Windows.Controls;

namespace Bravenia.UI.MusicBox
{
    /// <summary>
    /// The tabs of the music box (channels, folders); its items are MusicBoxTabItem.
    /// </summary>
    public class MusicBoxTabControl : TabControl
    {
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new MusicBoxTabItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is MusicBoxTabItem;
        }
    }
}

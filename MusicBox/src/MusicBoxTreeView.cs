/*
 * Makes a tree view whose generated containers are MusicBoxTreeViewItem objects that point back at
 * this tree through Host and carry their data item. Each new container is also recorded with
 * SelectChanger, so it can later be found by its data.
 */
using System.Windows;
using System.Windows.Controls;

namespace Bravenia.UI.MusicBox
{
    /// <summary>
    /// Tree whose items are MusicBoxTreeViewItem, each knowing this tree as its Host.
    /// </summary>
    public class MusicBoxTreeView : TreeView
    {
        protected override DependencyObject GetContainerForItemOverride()
        {
            MusicBoxTreeViewItem item = new MusicBoxTreeViewItem
            {
                Host = this
            };
            SelectChanger.InsertItem(item);
            return item;
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            // Items that already are MusicBoxTreeViewItem serve as their own containers, so they
            // skip the Host and SelectChanger steps.
            return item is MusicBoxTreeViewItem;
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            ((MusicBoxTreeViewItem)element).DataItem = item;
            base.PrepareContainerForItemOverride(element, item);
        }
    }
}

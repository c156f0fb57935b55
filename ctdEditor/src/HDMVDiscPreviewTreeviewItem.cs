using System.Windows;
using System.Windows.Controls;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// An item of the HDMVDiscPreviewTreeview; the items under it are of the same type.
    /// </summary>
    public class HDMVDiscPreviewTreeviewItem : TreeViewItem
    {
        /// <summary>
        /// The item was selected by the menu folder focus setter (not by the user's click), so its
        /// focus is the one the tree keeps.
        /// </summary>
        public bool SelectedTab { get; set; }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new HDMVDiscPreviewTreeviewItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return (item is HDMVDiscPreviewTreeviewItem);
        }
    }
}

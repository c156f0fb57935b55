/*
 * Lets the channel tree's top channels be selected and scrolled to through their item containers,
 * and records in IsSelectKeDown whether a key is held.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace Bravenia.UI.MusicBox
{
    /// <summary>
    /// The channel tree: its top channels are selected by index, and it tells whether a key is
    /// held while the selection moves.
    /// </summary>
    public class ChannelTreeView : MusicBoxTreeView
    {
        /// <summary>
        /// True from any key's preview press until any key's preview release; mouse clicks leave it
        /// unchanged.
        /// </summary>
        private bool m_isSelectKeyDown;

        public bool IsSelectKeDown
        {
            get { return m_isSelectKeyDown; }
        }

        /// <summary>
        /// The index of the selected top channel, -1 when none. Setting -1 clears the selection.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                if (this.SelectedItem == null)
                {
                    return -1;
                }
                // IndexOf searches only the top-level items, so a selected nested channel also
                // gives -1.
                return this.Items.IndexOf(this.SelectedItem);
            }
            set
            {
                // Any index outside 0..Count-1 clears the selection: with three items, 3 deselects
                // the current item's container.
                if (value < 0 || value >= this.Items.Count)
                {
                    TreeViewItem selected = this.ItemContainerGenerator.ContainerFromItem(this.SelectedItem) as TreeViewItem;
                    if (selected != null)
                    {
                        selected.IsSelected = false;
                    }
                    return;
                }
                // ContainerFromIndex gives null until the item's container is generated, and then
                // nothing is selected.
                TreeViewItem item = this.ItemContainerGenerator.ContainerFromIndex(value) as TreeViewItem;
                if (item != null)
                {
                    item.IsSelected = true;
                }
            }
        }

        public void ScrollIntoView(object item)
        {
            TreeViewItem container = item == null ? null : this.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;
            if (container != null)
            {
                container.BringIntoView();
            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            m_isSelectKeyDown = true;
            base.OnPreviewKeyDown(e);
        }

        protected override void OnPreviewKeyUp(KeyEventArgs e)
        {
            m_isSelectKeyDown = false;
            base.OnPreviewKeyUp(e);
        }
    }
}

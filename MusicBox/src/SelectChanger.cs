/*
 * Looks up channels in a ChannelTreeView, by name to an index and by index to its
 * MusicBoxTreeViewItem container. MusicBoxTreeView reports each container it creates through
 * InsertItem. GetItemByIndex falls back to that list when the item container generator returns no
 * container for the index, matching on Host and DataItem.
 */
using System;
using System.Collections.Generic;

namespace Bravenia.UI.MusicBox
{
    /// <summary>
    /// Finds a channel of the channel tree by its name, and its tree item by its index.
    /// </summary>
    internal static class SelectChanger
    {
        private static List<WeakReference> s_items = new List<WeakReference>();

        public static void InsertItem(MusicBoxTreeViewItem item)
        {
            // Entries whose item has been collected are dropped on each insert; the weak
            // references keep this list from holding old containers alive.
            s_items.RemoveAll(r => !r.IsAlive);
            s_items.Add(new WeakReference(item));
        }

        public static int GetIndexByName(ChannelTreeView tree, string name)
        {
            for (int i = 0; i < tree.Items.Count; i++)
            {
                IChannelAdvance channel = tree.Items[i] as IChannelAdvance;
                if (channel != null && channel.Name == name)
                {
                    return i;
                }
            }
            // Returns -1 when no channel has that name; when names repeat, the first match wins.
            return -1;
        }

        public static MusicBoxTreeViewItem GetItemByIndex(ChannelTreeView tree, int index)
        {
            if (index < 0 || index >= tree.Items.Count)
            {
                return null;
            }
            MusicBoxTreeViewItem item = tree.ItemContainerGenerator.ContainerFromIndex(index) as MusicBoxTreeViewItem;
            if (item != null)
            {
                return item;
            }
            object data = tree.Items[index];
            foreach (WeakReference reference in s_items)
            {
                MusicBoxTreeViewItem inserted = reference.Target as MusicBoxTreeViewItem;
                if (inserted != null && inserted.Host == tree && inserted.DataItem == data)
                {
                    return inserted;
                }
            }
            return null;
        }
    }
}

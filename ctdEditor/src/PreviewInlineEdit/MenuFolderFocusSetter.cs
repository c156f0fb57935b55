using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Bravenia.Logic.DiscPreview;

namespace Bravenia.UI.Base.PreviewInlineEdit
{
    /// <summary>
    /// Selects and focuses the tree item of one menu folder in a preview page's menu tree (the
    /// page or its menu tree page), so that the tree follows the folder the preview shows. The
    /// BD-J and DVD trees differ only in their item type.
    /// </summary>
    internal abstract class MenuFolderFocusSetter<TItem> where TItem : TreeViewItem
    {
        private readonly Page m_page;
        private readonly int m_menuFolderID;

        protected MenuFolderFocusSetter(Page page, int menuFolderID)
        {
            m_page = page;
            m_menuFolderID = menuFolderID;
        }

        protected void Process(Action<TItem> markSelectedTab)
        {
            TItem item = Find(m_page);
            if (item == null)
            {
                return;
            }
            markSelectedTab(item);
            item.IsSelected = true;
            item.Focus();
            item.BringIntoView();
        }

        private TItem Find(DependencyObject parent)
        {
            if (parent == null)
            {
                return null;
            }
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                TItem item = child as TItem;
                if (item != null)
                {
                    DiscPreviewMenuFolder folder = (item.Header ?? item.DataContext) as DiscPreviewMenuFolder;
                    if (folder != null && folder.MenuFolderID == m_menuFolderID)
                    {
                        return item;
                    }
                }
                TItem found = Find(child);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}

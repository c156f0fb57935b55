using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Bravenia.Logic.DiscPreview;

namespace Bravenia.UI.Base.PreviewInlineEdit
{
    /// <summary>
    /// Selects and focuses the tree item of one menu folder in a BD-J preview page's menu tree (the
    /// page or its menu tree page), so that the tree follows the folder the preview shows.
    /// </summary>
    internal class BDJMenuFolderFocusSetter
    {
        private readonly Page m_page;
        private readonly int m_menuFolderID;

        public BDJMenuFolderFocusSetter(Page page, int menuFolderID)
        {
            m_page = page;
            m_menuFolderID = menuFolderID;
        }

        public void ProcessForBDJ()
        {
            BDJDiscPreviewTreeviewItem item = Find(m_page);
            if (item == null)
            {
                return;
            }
            item.SelectedTab = true;
            item.IsSelected = true;
            item.Focus();
            item.BringIntoView();
        }

        private BDJDiscPreviewTreeviewItem Find(DependencyObject parent)
        {
            if (parent == null)
            {
                return null;
            }
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                BDJDiscPreviewTreeviewItem item = child as BDJDiscPreviewTreeviewItem;
                if (item != null)
                {
                    DiscPreviewMenuFolder folder = (item.Header ?? item.DataContext) as DiscPreviewMenuFolder;
                    if (folder != null && folder.MenuFolderID == m_menuFolderID)
                    {
                        return item;
                    }
                }
                BDJDiscPreviewTreeviewItem found = Find(child);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}

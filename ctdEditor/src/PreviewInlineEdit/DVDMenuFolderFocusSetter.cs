using System.Windows.Controls;

namespace Bravenia.UI.Base.PreviewInlineEdit
{
    /// <summary>
    /// Selects and focuses the tree item of one menu folder in a DVD preview page's menu tree.
    /// </summary>
    internal class DVDMenuFolderFocusSetter : MenuFolderFocusSetter<HDMVDiscPreviewTreeviewItem>
    {
        public DVDMenuFolderFocusSetter(Page page, int menuFolderID)
            : base(page, menuFolderID)
        {
        }

        public void ProcessForDVD()
        {
            Process(item => item.SelectedTab = true);
        }
    }
}

using System.Windows.Controls;

namespace Bravenia.UI.Base.PreviewInlineEdit
{
    /// <summary>
    /// Selects and focuses the tree item of one menu folder in a BD-J preview page's menu tree.
    /// </summary>
    internal class BDJMenuFolderFocusSetter : MenuFolderFocusSetter<BDJDiscPreviewTreeviewItem>
    {
        public BDJMenuFolderFocusSetter(Page page, int menuFolderID)
            : base(page, menuFolderID)
        {
        }

        public void ProcessForBDJ()
        {
            Process(item => item.SelectedTab = true);
        }
    }
}

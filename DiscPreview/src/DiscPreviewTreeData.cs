namespace Bravenia.Logic.DiscPreview
{
    /// <summary>
    /// The disc menu tree of a preview: RootMenu holds the top menus in its MenuFolderList.
    /// </summary>
    public class DiscPreviewTreeData
    {
        private DiscPreviewMenuFolder m_rootMenu = new DiscPreviewMenuFolder();

        public DiscPreviewMenuFolder RootMenu
        {
            get { return m_rootMenu; }
            set { m_rootMenu = value; }
        }
    }
}

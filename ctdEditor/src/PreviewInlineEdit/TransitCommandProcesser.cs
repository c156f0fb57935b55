/*
 * Carries out a page-turn button: it reads the link target from the command's
 * TransitOptInformation, searches the page's menu tree for that folder and asks the BD-J or DVD
 * preview page to move there. If the tree holds no such folder, a new folder carrying only the
 * target ID is passed instead.
 */
using System.Collections.ObjectModel;
using Bravenia.Logic.DiscPreview;

namespace Bravenia.UI.Base.PreviewInlineEdit
{
    /// <summary>
    /// The command of a page-turn button: the preview page moves to the menu folder the button
    /// links to (the folder of the page's menu tree, else a folder of that ID).
    /// </summary>
    internal class TransitCommandProcesser : CommandProcesser
    {
        public TransitCommandProcesser(CommandInformation cmdInfo)
            : base(cmdInfo)
        {
        }

        public override void Process()
        {
            TransitOptInformation transitInfo = m_commandInformation == null ? null : m_commandInformation.OperationInfo as TransitOptInformation;
            if (transitInfo == null)
            {
                // With no command, or with an operation of another kind, the button does nothing.
                return;
            }

            BDJDiscPreviewPage bdjPage = transitInfo.OperatePage as BDJDiscPreviewPage;
            DiscPreviewPage dvdPage = transitInfo.OperatePage as DiscPreviewPage;
            ObservableCollection<DiscPreviewMenuFolder> folders = null;
            // A BD-J page is tried first. A page of neither kind leaves folders null, and no
            // transit happens later.
            if (bdjPage != null)
            {
                folders = bdjPage.GetMenuFolderCollection();
            }
            else if (dvdPage != null)
            {
                folders = dvdPage.GetMenuFolderCollection();
            }

            DiscPreviewMenuFolder linked = Find(folders, transitInfo.LinkMenuFolderId);
            if (linked == null)
            {
                linked = new DiscPreviewMenuFolder();
                linked.MenuFolderID = transitInfo.LinkMenuFolderId;
            }

            if (bdjPage != null)
            {
                bdjPage.DiscPreviewTransitPage(linked);
            }
            else if (dvdPage != null)
            {
                dvdPage.DiscPreviewTransitPage(linked);
            }
        }

        /// <summary>
        /// Depth-first search in list order: a folder is checked before its subfolders, so with
        /// duplicate IDs the first one met wins. A null list, at any level, yields null.
        /// </summary>
        private static DiscPreviewMenuFolder Find(ObservableCollection<DiscPreviewMenuFolder> folders, int menuFolderID)
        {
            if (folders == null)
            {
                return null;
            }
            foreach (DiscPreviewMenuFolder folder in folders)
            {
                if (folder.MenuFolderID == menuFolderID)
                {
                    return folder;
                }
                DiscPreviewMenuFolder found = Find(folder.MenuFolderList, menuFolderID);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}

/*
 * Connects a preview page and a menu tree to each other's update events, so a change on either
 * side refreshes the other. SetBindings subscribes both directions and RemoveBindings unsubscribes
 * them.
 */
namespace Bravenia.UI.Base
{
    class BDJDiscPreviewMediator : IDiscPrviewMediator
    {
        private BDJDiscPreviewPage bdjDiscPrviewPage;
        private BDJDiscPreviewMenuTree bdjMenuTree;

        /// <summary>
        /// Leaves both references null, so SetBindings and RemoveBindings do nothing.
        /// </summary>
        public BDJDiscPreviewMediator()
        {
        }

        public BDJDiscPreviewMediator(BDJDiscPreviewPage previewPage, BDJDiscPreviewMenuTree menuTree)
        {
            bdjDiscPrviewPage = previewPage;
            bdjMenuTree = menuTree;
        }

        public void SetBindings()
        {
            // Needs both ends; if either is null, nothing is wired.
            if (bdjDiscPrviewPage == null || bdjMenuTree == null) return;

            // Calling this twice subscribes each handler twice, so each event then calls its
            // handler twice.
            bdjDiscPrviewPage.PreviewUpdated += bdjMenuTree.UpdateDiscPreviewMenuTree;
            bdjMenuTree.TreeUpdated += bdjDiscPrviewPage.UpdateDiscpreviewArea;
        }

        public void RemoveBindings()
        {
            if (bdjDiscPrviewPage == null || bdjMenuTree == null) return;

            bdjDiscPrviewPage.PreviewUpdated -= bdjMenuTree.UpdateDiscPreviewMenuTree;
            bdjMenuTree.TreeUpdated -= bdjDiscPrviewPage.UpdateDiscpreviewArea;
        }
    }
}

namespace Bravenia.UI.Base
{
    public partial class TemujinBaseUI
    {
        /// <summary>
        /// The disc preview pages say when they start building the menu tree (true) and when it is
        /// built or given up (false); a drive switch waits on m_createDiscpreviewTreeEvent meanwhile.
        /// </summary>
        public void SetCreatePreviewTreeEvent(bool isCreating)
        {
            if (isCreating)
            {
                m_createDiscpreviewTreeEvent.Reset();
            }
            else
            {
                m_createDiscpreviewTreeEvent.Set();
            }
        }

        /// <summary>
        /// Called when a disc preview page is shown, as ContentEditMenuItemStatus is by the content
        /// edit windows: the menu items keep the state SetMenuItemEnable gave them.
        /// </summary>
        public void DiscPreviewUIMenuItemStatus()
        {
        }
    }
}

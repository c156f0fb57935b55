using Bravenia.UI.ResourceLoad;

namespace Bravenia.UI.Base
{
    public partial class TemujinBaseUI
    {
        /// <summary>
        /// Opens the child window of the given type with its argument (ITemujinBaseUI).
        /// The child windows are joined here by the ChangeUI work (issue 13); until then no child
        /// window opens.
        /// </summary>
        public void ChangeUI(TemujinChildrenUIType uiType, object param)
        {
        }
    }
}

using System.Windows.Controls;
using Bravenia.UI.ResourceLoad;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// The shown main window owns the child windows; a child that asks its owner for the base
    /// window (ITemujinBaseUI, e.g. the slideshow settings' music picker) is handed on to BaseUI.
    /// </summary>
    public partial class TemujinMainUI : ITemujinBaseUI
    {
        public void ChangeUI(TemujinChildrenUIType uiType, object param)
        {
            BaseUI.ChangeUI(uiType, param);
        }

        public ListView GetContentEditorListview()
        {
            return BaseUI.GetContentEditorListview();
        }

        public void SetCurrentListViewSelectItem(int index)
        {
            BaseUI.SetCurrentListViewSelectItem(index);
        }

        public void ApplyDetailSetting(int changeCode)
        {
            BaseUI.ApplyDetailSetting(changeCode);
        }
    }
}

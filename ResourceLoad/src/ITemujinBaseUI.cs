namespace Bravenia.UI.ResourceLoad
{
    /// <summary>
    /// The editor's base window as its child windows see it (010 TemujinBaseUI implements it):
    /// opens a child window of the given type with its argument, and hands out its content list.
    /// </summary>
    public interface ITemujinBaseUI
    {
        void ChangeUI(TemujinChildrenUIType uiType, object param);

        /// <summary>The content editor's list of the current disc format (002 PlayUI selects in it).</summary>
        System.Windows.Controls.ListView GetContentEditorListview();

        /// <summary>Marks the item at index as the one last previewed.</summary>
        void SetCurrentListViewSelectItem(int index);

        /// <summary>Shows the disc detail settings just applied (014); changeCode tells what changed.</summary>
        void ApplyDetailSetting(int changeCode);
    }
}

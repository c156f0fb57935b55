namespace Bravenia.UI.ResourceLoad
{
    /// <summary>
    /// The editor's base window as its child windows see it (010 TemujinBaseUI implements it):
    /// opens a child window of the given type with its argument.
    /// </summary>
    public interface ITemujinBaseUI
    {
        void ChangeUI(TemujinChildrenUIType uiType, object param);
    }
}

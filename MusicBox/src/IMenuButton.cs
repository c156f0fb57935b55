namespace Bravenia.UI.MusicBox
{
    /// <summary>
    /// A button that opens a drop-down menu.
    /// </summary>
    public interface IMenuButton
    {
        bool IsOpen { get; set; }
    }
}

namespace Bravenia.UI.MusicBox
{
    /// <summary>
    /// Whether the music box window was maximized; stored as its number.
    /// </summary>
    public enum MaximizedStatus
    {
        Normal = 0,
        Maximized = 1
    }
}

namespace Bravenia.UI.MusicBox
{
    /// <summary>
    /// How the music box was closed.
    /// </summary>
    public enum MusicBoxResult
    {
        OK,
        Cancel
    }
}

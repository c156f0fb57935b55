namespace Bravenia.UI.Play
{
    /// <summary>
    /// State of the preview player. Playing is the first value, so a new PlayUI starts playing.
    /// </summary>
    public enum PlayState
    {
        Playing,
        Paused,
        Stoped,
        Forward,
        Reverse
    }
}

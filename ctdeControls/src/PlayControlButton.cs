namespace Bravenia.UI.ctdeControls
{
    /// <summary>
    /// The button of the play controller that was pressed.
    /// </summary>
    public enum PlayControlButton
    {
        Play,
        Pause,
        Stop,
        Previous,
        Next,
        Volume,
        Mute,
    }
}

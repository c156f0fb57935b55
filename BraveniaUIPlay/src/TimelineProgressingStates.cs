namespace Bravenia.UI.Play
{
    /// <summary>
    /// State of a PreviewTimeline. Waitting holds the timeline while a source is being prepared.
    /// </summary>
    public enum TimelineProgressingStates
    {
        Unknown,
        Started,
        Playing,
        Paused,
        Stopped,
        Ended,
        FastForward,
        FastBackward,
        Waitting
    }
}

namespace PbControls
{
    /// <summary>The analysis skills of the music/video analysis engine that the program asks about.</summary>
    public enum SamuraiElementEnum
    {
        BadShot,
        NonIntelVideo,
    }
}

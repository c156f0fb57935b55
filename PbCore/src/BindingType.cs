namespace PbCore
{
    /// <summary>
    /// What a player was bound to: the project's timeline, an MP4 file, or nothing.
    /// </summary>
    public enum BindingType
    {
        None,
        NullParam,
        TimelinPlay,
        Mp4Play,
    }
}

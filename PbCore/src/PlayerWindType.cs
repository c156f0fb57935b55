namespace PbCore
{
    /// <summary>
    /// Which screen a preview player is made for.
    /// </summary>
    public enum PlayerWindType
    {
        Normal,
        TXT,
        Comment,
        TimelineTabView,
        Option_TimeLineSetPreview,
    }
}

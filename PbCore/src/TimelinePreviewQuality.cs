namespace PbCore
{
    /// <summary>
    /// The quality of the timeline preview.
    /// </summary>
    public enum TimelinePreviewQuality
    {
        Standard,
        High,
        ExtraHigh,
    }
}

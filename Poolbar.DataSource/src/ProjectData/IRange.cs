namespace Poolbar.DataSource.ProjectData
{
    /// <summary>
    /// A stretch of the timeline, in frames.
    /// </summary>
    public interface IRange
    {
        ulong FrameBegin { get; }

        ulong FrameDuration { get; }
    }
}

namespace Poolbar.DataSource.ProjectData
{
    /// <summary>
    /// The made timeline: its scenes in order.
    /// </summary>
    public interface ITimeline
    {
        int Count { get; }

        ISource this[int index] { get; }
    }
}

namespace PbAreas
{
    /// <summary>One slow-play rate: the player runs at 1/Rate of normal speed.</summary>
    public interface ITimelinePreviewRate
    {
        double Rate { get; }

        /// <summary>The next slower rate, back to the first after the slowest.</summary>
        ITimelinePreviewRate NextRate { get; }
    }
}

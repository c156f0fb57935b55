namespace PbAreas
{
    /// <summary>The slow-play rates of the timeline player: 1/2, 1/4 and 1/8 of normal speed, in turn.</summary>
    public class TimelinePreviewRate : ITimelinePreviewRate
    {
        private static readonly double[] s_Rates = { 2.0, 4.0, 8.0 };

        private readonly int m_Index;

        private TimelinePreviewRate(int index)
        {
            m_Index = index;
        }

        /// <summary>The first (fastest) slow rate.</summary>
        public static ITimelinePreviewRate GetCurrentRate()
        {
            return new TimelinePreviewRate(0);
        }

        public double Rate
        {
            get { return s_Rates[m_Index]; }
        }

        public ITimelinePreviewRate NextRate
        {
            get { return new TimelinePreviewRate((m_Index + 1) % s_Rates.Length); }
        }
    }
}

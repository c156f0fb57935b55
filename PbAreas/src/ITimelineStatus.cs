using PbCore;

namespace PbAreas
{
    /// <summary>The play state of the timeline player and the frame it stood on before an edit.</summary>
    public interface ITimelineStatus
    {
        PlayStatus PlayStatus { get; set; }
        long AllFrames { get; set; }
        long TotalTimelength { get; set; }
        double BeforeEditFrame { get; set; }
        bool IsEditScence { get; set; }
    }
}

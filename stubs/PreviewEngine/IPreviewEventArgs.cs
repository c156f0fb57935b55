// Stands in for the event data that the preview engine's player reports: the length of what is
// played, in frames and in msec, the frame shown now and an error code.
namespace Poolbar.DataSource.PreviewData
{
    public interface IPreviewEventArgs
    {
        ulong PreviewFrames { get; }
        ulong TotalTimelength { get; }
        ulong CurrentFrameIndex { get; }
        long ErrorCode { get; }
    }
}

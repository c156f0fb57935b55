// Stands in for the preview engine's event data (see IPreviewEventArgs).
namespace Poolbar.DataSource.PreviewData
{
    public class PreviewEventArgs : IPreviewEventArgs
    {
        public ulong PreviewFrames { get; set; }
        public ulong TotalTimelength { get; set; }
        public ulong CurrentFrameIndex { get; set; }
        public long ErrorCode { get; set; }
    }
}

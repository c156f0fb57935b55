// Stands in for the render engine's progress report: frames done of all frames, an error code,
// the cancel request the caller may set, and the control of the running render.
using Poolbar.DataSource;

namespace Poolbar.DataSource.RenderData
{
    public interface IRenderEventArgs
    {
        ulong Process { get; }
        ulong TotalLength { get; }
        long ErrorCode { get; }
        bool IsCancel { get; set; }
        IProcessControl ProcessControl { get; }
    }
}

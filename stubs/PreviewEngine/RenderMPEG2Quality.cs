// Stands in for the render engine's MPEG-2 quality codes.
namespace Poolbar.DataSource.RenderData
{
    public enum RenderMPEG2Quality
    {
        MPEG2_Normal,
        MPEG2_High,
        MPEG2_Highest,
        MPEG2_COUNT,
    }
}

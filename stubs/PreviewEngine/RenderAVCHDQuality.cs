// Stands in for the render engine's AVCHD quality codes.
namespace Poolbar.DataSource.RenderData
{
    public enum RenderAVCHDQuality
    {
        HP9,
        HP16,
        HP24,
        AVCHD_COUNT,
    }
}

// Stands in for the render engine's video enhancement switch.
namespace Poolbar.DataSource.RenderData
{
    public enum RenderEnhanceVideo
    {
        None,
        Enable,
    }
}

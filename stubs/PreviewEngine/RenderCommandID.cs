// Stands in for the render engine's command codes.
namespace Poolbar.DataSource.RenderData
{
    public enum RenderCommandID
    {
        Exec,
        Cancel,
    }
}

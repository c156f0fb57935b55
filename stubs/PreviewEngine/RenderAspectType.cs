// Stands in for the render engine's picture aspect codes.
namespace Poolbar.DataSource.RenderData
{
    public enum RenderAspectType
    {
        Standard,
        StandardPal,
        Wide,
    }
}

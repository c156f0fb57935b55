// Stands in for the render engine's television standards.
namespace Poolbar.DataSource.RenderData
{
    public enum ExportStandar
    {
        None,
        NTSC,
        PAL,
    }
}

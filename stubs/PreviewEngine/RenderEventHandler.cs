// Stands in for the render engine's callback type.
namespace Poolbar.DataSource.RenderData
{
    public delegate void RenderEventHandler(object Sender, IRenderEventArgs Param);
}

// Stands in for the render engine's notice that the comment of a scene was read.
namespace Poolbar.EngineFacade
{
    public delegate void UpdateCommentsHandler(object Sender, int sourceIndex);
}

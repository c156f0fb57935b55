// Stands in for the render engine's entry: it makes the render of a timeline.
using Poolbar.DataSource.ProjectData;

namespace Poolbar.DataSource.RenderData
{
    public static class RenderEngine
    {
        public static IRenderOperator CreateRender(ITimeline timeline)
        {
            return new RenderOperator(timeline);
        }
    }
}

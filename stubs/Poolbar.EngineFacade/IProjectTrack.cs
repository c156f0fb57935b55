// Stands in for the render engine's loading callback: the loader reports through LoadEvent.
using Poolbar.DataSource.ProjectData;

namespace Poolbar.EngineFacade
{
    public interface IProjectTrack
    {
        LoadHandler LoadEvent { get; }
    }
}

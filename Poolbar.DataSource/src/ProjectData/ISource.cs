using Poolbar.DataSource.TemplateData;

namespace Poolbar.DataSource.ProjectData
{
    /// <summary>
    /// One scene of the made timeline: the stretch it fills, its title and the movie it shows.
    /// </summary>
    public interface ISource
    {
        string SourceIndex { get; }

        IRange TimelineRange { get; }

        ITitle Title { get; set; }

        string VedioFile { get; set; }
    }
}

// Stands in for the render engine's timeline: one scene per material, in the project's order.
using System.Collections.Generic;
using Poolbar.DataSource.ProjectData;
using Poolbar.DataSource.TemplateData;

namespace Poolbar.EngineFacade
{
    public class Timeline : List<ISource>, ITimeline
    {
    }

    public class Source : ISource
    {
        public Source(string sourceIndex, string file, ulong frameBegin, ulong frameDuration)
        {
            SourceIndex = sourceIndex;
            VedioFile = file;
            TimelineRange = new Range(frameBegin, frameDuration);
        }

        public string SourceIndex { get; private set; }

        public IRange TimelineRange { get; private set; }

        public ITitle Title { get; set; }

        public string VedioFile { get; private set; }
    }

    public class Range : IRange
    {
        public Range(ulong frameBegin, ulong frameDuration)
        {
            FrameBegin = frameBegin;
            FrameDuration = frameDuration;
        }

        public ulong FrameBegin { get; private set; }

        public ulong FrameDuration { get; private set; }
    }
}

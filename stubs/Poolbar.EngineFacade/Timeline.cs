// Stands in for the render engine's timeline: one scene per material, in the project's order.
using System.Collections.Generic;
using Poolbar.DataSource.ProjectData;
using Poolbar.DataSource.TemplateData;

namespace Poolbar.EngineFacade
{
    public class Timeline : List<ISource>, ITimeline
    {
    }

    /// <summary>
    /// A scene; it comes with an empty comment in white on a black shadow.
    /// </summary>
    public class Source : ISource
    {
        private const long COMMENT_TITLE_TYPE = 1;
        private const string DEFAULT_FONT = "Arial";
        private const ulong DEFAULT_TEXT_SIZE = 48;
        private const ulong WHITE = 0xFFFFFFFF;
        private const ulong BLACK = 0xFF000000;

        public Source(string sourceIndex, string file, ulong frameBegin, ulong frameDuration)
        {
            SourceIndex = sourceIndex;
            VedioFile = file;
            TimelineRange = new Range(frameBegin, frameDuration);
            Title = new Title(COMMENT_TITLE_TYPE, DEFAULT_FONT, new TitleEx(WHITE, BLACK, DEFAULT_TEXT_SIZE, false, false, false,
                new InOut(frameBegin, frameBegin + frameDuration)));
        }

        public string SourceIndex { get; private set; }

        public IRange TimelineRange { get; private set; }

        public ITitle Title { get; set; }

        public string VedioFile { get; set; }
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

/*
 * Contract of a preview timeline. Sources are added one at a time or from any IEnumerable.
 * Initialize binds the timeline to the Border that shows it, together with a start source index
 * and a chapter interval. Playback is driven and sought by frame. The Waitting event and
 * WaitForPreparingSource both deal with waits for a source, whose begin or end is marked by a
 * WaitEventEnum.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls;

namespace Bravenia.UI.Play
{
    /// <summary>
    /// The online slideshow timeline (PreviewTimeline) as its tracks and its host see it.
    /// </summary>
    public interface IPreviewTimeline
    {
        event TimelineEventHandler Progressing;
        event TimelineEventHandler Started;
        event TimelineEventHandler Ended;
        event TimelineEventHandler Stoped;
        event TimelineEventHandler Waitting;

        void AddSource(IPreviewSource source);
        void AddSource(IEnumerable sources);
        IList<IPreviewSource> GetSource();
        void Initialize(Border playBorder, int startIndex, int chapterInterval);
        void Dispose();

        long TotalFrame { get; }
        long CurrentFrame { get; }
        double FrameRate { get; }
        Border PreviewWindow { get; }
        TimelineProgressingStates State { get; }
        int CurrentPreviewRate { get; }
        int StartSourceIndex { get; }
        IPreviewSource CurrentSource { get; set; }

        void Start();
        void Play();
        void Seek(long frame);
        void Pause();
        void Stop();
        void Fastward(int rate);
        void WaitForPreparingSource(WaitEventEnum wait);
    }
}

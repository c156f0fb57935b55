/*
 * Frame clock contract whose events report start, stop, progress and end while its methods drive
 * playback. Positions and totals are counted in frames, with FrameRate giving their rate.
 */
using System;

namespace Bravenia.UI.Play
{
    /// <summary>
    /// Frame clock of a PreviewTimeline (MediaTimer).
    /// </summary>
    public interface IMediaTimer
    {
        event MediaTimerEventHander Started;
        event MediaTimerEventHander Stoped;
        event MediaTimerEventHander Progressing;
        event MediaTimerEventHander Ended;

        Int64 TotalFrame { get; }
        Int64 CurrentFrame { get; }
        Double FrameRate { get; }

        void Start();
        void Play();
        void Seek(Int64 frame);
        void Pause();
        void Stop();
        void Fastward(Int32 rate);
    }
}

using System;

namespace Bravenia.UI.Play
{
    /// <summary>
    /// A PreviewTimeline event. Progressing is false when the position changed by a seek outside
    /// playback; Waitting tells a Waitting event's kind.
    /// </summary>
    public class TimelineEventArgs : EventArgs
    {
        private bool m_progressing = true;
        private WaitEventEnum m_waitting;

        public bool Progressing
        {
            get { return m_progressing; }
            set { m_progressing = value; }
        }

        public WaitEventEnum Waitting
        {
            get { return m_waitting; }
            set { m_waitting = value; }
        }
    }
}

/*
 * A plain state holder for the timeline player behind ITimelineStatus: each property only stores
 * and returns its field, with no checks, events or derived values, so callers keep counts, lengths
 * and the edit flag consistent. Play status starts at Stop; the rest start at zero or false.
 */
using PbCore;

namespace PbAreas
{
    public class TimelineStatus : ITimelineStatus
    {
        private PlayStatus m_PlayStatus = PlayStatus.Stop;
        private long m_AllFrames;
        private long m_TotalTimelength;
        private double m_BeforeEditFrame;
        private bool m_IsEditScence;

        public PlayStatus PlayStatus
        {
            get { return m_PlayStatus; }
            set { m_PlayStatus = value; }
        }

        public long AllFrames
        {
            get { return m_AllFrames; }
            set { m_AllFrames = value; }
        }

        public long TotalTimelength
        {
            get { return m_TotalTimelength; }
            set { m_TotalTimelength = value; }
        }

        public double BeforeEditFrame
        {
            get { return m_BeforeEditFrame; }
            set { m_BeforeEditFrame = value; }
        }

        public bool IsEditScence
        {
            get { return m_IsEditScence; }
            set { m_IsEditScence = value; }
        }
    }
}

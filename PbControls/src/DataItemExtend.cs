using Poolbar.HelperFacade;

namespace PbControls
{
    /// <summary>
    /// A music file with the result of its melody analysis: the state and, when the chorus
    /// ("sabi") is known, where it begins and ends (msec). The analysis adapter fills it in.
    /// </summary>
    public class DataItemExtend
    {
        /// <summary>The length of the fade in and of the fade out around the chorus (msec).</summary>
        private const long FADE_LENGTH = 3000;

        private string m_FilePath;
        private samurai_state m_State = samurai_state.SMRT_STATE_NONE;
        private long m_SabiBegin;
        private long m_SabiEnd;

        public DataItemExtend(string filePath)
        {
            m_FilePath = filePath;
        }

        public string FilePath
        {
            get { return m_FilePath; }
            set { m_FilePath = value; }
        }

        public samurai_state State
        {
            get { return m_State; }
            set { m_State = value; }
        }

        /// <summary>Where the chorus begins (msec).</summary>
        public long SabiBegin
        {
            get { return m_SabiBegin; }
            set { m_SabiBegin = value; }
        }

        /// <summary>Where the chorus ends (msec).</summary>
        public long SabiEnd
        {
            get { return m_SabiEnd; }
            set { m_SabiEnd = value; }
        }

        /// <summary>
        /// The fade points that play the chorus of a track of the given length: fade in over the
        /// chorus's first seconds, fade out over its last, all within the track. Null when no
        /// chorus is known or it lies outside the track.
        /// </summary>
        public ISabiItem GetSabiItem(long musicLength)
        {
            if (m_State != samurai_state.SMRT_STATE_SABI)
            {
                return null;
            }
            long begin = m_SabiBegin < 0 ? 0 : m_SabiBegin;
            long end = m_SabiEnd > musicLength ? musicLength : m_SabiEnd;
            if (end <= begin)
            {
                return null;
            }
            long fade = FADE_LENGTH;
            if (fade * 2 > end - begin)
            {
                fade = (end - begin) / 2;
            }
            return new SabiItem(begin, begin + fade, end - fade, end);
        }
    }
}

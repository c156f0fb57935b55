/*
 * Holds the four fade points given to the constructor: begin fade-in, end fade-in, begin fade-out,
 * end fade-out. Each property returns one of them unchanged. Their order relative to each other is
 * not checked.
 */
namespace PbControls
{
    internal class SabiItem : ISabiItem
    {
        private readonly long m_BeginFadeIn;
        private readonly long m_EndFadeIn;
        private readonly long m_BeginFadeOut;
        private readonly long m_EndFadeOut;

        public SabiItem(long beginFadeIn, long endFadeIn, long beginFadeOut, long endFadeOut)
        {
            m_BeginFadeIn = beginFadeIn;
            m_EndFadeIn = endFadeIn;
            m_BeginFadeOut = beginFadeOut;
            m_EndFadeOut = endFadeOut;
        }

        public long BeginFadeInPoint { get { return m_BeginFadeIn; } }
        public long EndFadeInPoint { get { return m_EndFadeIn; } }
        public long BeginFadeOutPoint { get { return m_BeginFadeOut; } }
        public long EndFadeOutPoint { get { return m_EndFadeOut; } }
    }
}

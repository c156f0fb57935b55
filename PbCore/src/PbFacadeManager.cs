using Poolbar.HelperFacade;

namespace PbCore
{
    /// <summary>
    /// Hands out the one render engine and the one helper service of the program.
    /// </summary>
    public static class PbFacadeManager
    {
        private static Poolbar.EngineFacade.EngineFacade m_EngineFacade;
        private static IHelperFacade m_HelperFacade;

        public static Poolbar.EngineFacade.EngineFacade CreateFacade()
        {
            if (null == m_EngineFacade)
            {
                m_EngineFacade = new Poolbar.EngineFacade.EngineFacade();
            }
            return m_EngineFacade;
        }

        public static IHelperFacade CreateHelperFacde()
        {
            if (null == m_HelperFacade)
            {
                m_HelperFacade = HelperFacade.CreateInstance();
            }
            return m_HelperFacade;
        }

        public static void DisposeEngineFacde()
        {
            m_EngineFacade = null;
        }

        public static void DisposeHelperFacde()
        {
            m_HelperFacade = null;
        }

        /// <summary>
        /// Lets go of the music channels read so far.
        /// </summary>
        public static void ReleaseMusicAccess()
        {
            PbChannelMgr.ReleaseChannels();
        }
    }
}

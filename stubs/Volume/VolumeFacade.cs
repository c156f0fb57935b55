// Stand-in for the volume service facade (the native helper that watches the drives and volumes
// for the editor). The editor only tears it down at its end; this one is a plain instance that
// can be created and destroyed.
namespace Bravenia.Utility.Volume
{
    public class VolumeFacade
    {
        private static VolumeFacade m_instance;

        public static VolumeFacade GetInstance()
        {
            if (m_instance == null)
            {
                m_instance = new VolumeFacade();
            }
            return m_instance;
        }

        public static void DestroyInstance()
        {
            m_instance = null;
        }
    }
}

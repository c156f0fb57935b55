// Stand-in for the third-party music library (Lanletec.MusicAccessFacade): one track loaded.
using Lanletec.DataSource.MusicData;

namespace Lanletec.MusicAccessFacade
{
    public class MusicLoadEventArgs : AudioLoadEventArgs
    {
        private MusicData m_music;

        public MusicLoadEventArgs(MusicData music)
        {
            m_music = music;
        }

        public MusicData Music
        {
            get { return m_music; }
        }
    }
}

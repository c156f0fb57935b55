// Stand-in for the third-party music library (Lanletec.DataSource.MusicData): the music of one
// channel.
using System.Collections.Generic;

namespace Lanletec.DataSource.MusicData
{
    public class ChannelData
    {
        private List<MusicData> m_musics = new List<MusicData>();

        public List<MusicData> Musics
        {
            get { return m_musics; }
        }

        public bool HasMusic
        {
            get { return m_musics.Count > 0; }
        }
    }
}

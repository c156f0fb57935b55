// Stand-in for the third-party music library (Lanletec.DataSource.MusicData): one music file.
using System.IO;

namespace Lanletec.DataSource.MusicData
{
    public class MusicData
    {
        private string m_filePath;

        public MusicData(string filePath)
        {
            m_filePath = filePath;
        }

        public string FilePath
        {
            get { return m_filePath; }
        }

        public string Title
        {
            get { return Path.GetFileNameWithoutExtension(m_filePath); }
        }
    }
}

// Stand-in for the third-party file picker (Lanletec.FileSelect): a folder of the tree.
namespace Lanletec.FileSelect
{
    public class Folder : IFolder
    {
        private string m_path;

        public Folder(string path)
        {
            m_path = path;
        }

        public string Path
        {
            get { return m_path; }
        }

        public override string ToString()
        {
            return m_path;
        }
    }
}

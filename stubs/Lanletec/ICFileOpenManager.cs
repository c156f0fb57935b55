// Stand-in for the third-party file picker (Lanletec.FileSelect): the folder tree and file list
// of the music picker's folder tab.
namespace Lanletec.FileSelect
{
    public interface ICFileOpenManager
    {
        FileTree FileTree { get; }

        FileList FileList { get; }

        void LoadFileOpenManager(string path, string filter);

        void ChangeDirectory(string path);

        void ChangeFileFilter(string filter);

        void SelectAll();

        void SelectFolder();
    }
}

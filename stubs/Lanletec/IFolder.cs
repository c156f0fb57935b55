// Stand-in for the third-party file picker (Lanletec.FileSelect): a folder of the tree.
namespace Lanletec.FileSelect
{
    public interface IFolder
    {
        string Path { get; }
    }
}

/*
 * Adds a readable save file name and a write-only default name to IVistaFileDialog.
 */
namespace Bravenia.UI.ResourceLoad
{
    public interface ISaveFileDialog : IVistaFileDialog
    {
        string SaveFileName { get;  }
        string DefaultSaveFileName { set; }
    }
}

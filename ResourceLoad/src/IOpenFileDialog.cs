/*
 * Adds a read-only list of file names to the IVistaFileDialog contract.
 */
using System.Collections;

namespace Bravenia.UI.ResourceLoad
{
    public interface IOpenFileDialog : IVistaFileDialog
    {
        ArrayList FileNames { get; }
    }
}

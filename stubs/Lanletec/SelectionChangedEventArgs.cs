// Stand-in for the third-party file picker (Lanletec.FileSelect): the events of its folder tree
// and file list.
using System;

namespace Lanletec.FileSelect
{
    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

    public delegate void DoubleClickEventHandler(object sender, SelectionChangedEventArgs e);

    public delegate void DoubleClickStackEventHandler(object sender, SelectionChangedEventArgs e);

    public delegate void TreeSelectionChangedEventHandler(object sender, SelectionChangedEventArgsTree e);

    public class SelectionChangedEventArgs : EventArgs
    {
    }

    public class SelectionChangedEventArgsTree : EventArgs
    {
    }
}

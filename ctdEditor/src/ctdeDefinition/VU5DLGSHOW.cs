using System;
using System.Runtime.InteropServices;

namespace Bravenia.UI.ctdeDefinition
{
    /// <summary>
    /// The callback that the updater DLL calls to show a message box (text and MessageBox type).
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate int VU5DLGSHOW([In, MarshalAs(UnmanagedType.LPWStr)] String lpText, [In, MarshalAs(UnmanagedType.U4)] uint uType);
}

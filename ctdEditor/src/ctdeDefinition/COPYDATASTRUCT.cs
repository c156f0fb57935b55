using System;
using System.Runtime.InteropServices;

namespace Bravenia.UI.ctdeDefinition
{
    /// <summary>
    /// The Win32 COPYDATASTRUCT that WM_COPYDATA carries.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct COPYDATASTRUCT
    {
        public IntPtr dwData;
        public int cbData;
        public IntPtr lpData;
    }
}

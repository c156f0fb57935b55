using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// A Windows message box owned by a WPF window, with the Win32 MessageBox style flags (as the
    /// updater library gives them); returns the button pressed (IDOK, IDCANCEL, ...).
    /// </summary>
    public static class Win32MessageBox
    {
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern int MessageBox(IntPtr hWnd, string lpText, string lpCaption, uint uType);

        public static int Show(Window owner, string text, string caption, long type)
        {
            IntPtr hWnd = (owner != null) ? new WindowInteropHelper(owner).Handle : IntPtr.Zero;
            return MessageBox(hWnd, text, caption, (uint)type);
        }
    }
}

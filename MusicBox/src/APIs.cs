/*
 * Declares two user32 imports: EnableWindow turns a window's mouse and keyboard input on or off,
 * and SendMessage sends a message and waits for the result.
 */
using System;
using System.Runtime.InteropServices;

namespace Bravenia.UI.MusicBox
{
    /// <summary>
    /// The Win32 calls of the music box.
    /// </summary>
    internal static class APIs
    {
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool EnableWindow(IntPtr hWnd, [MarshalAs(UnmanagedType.Bool)] bool bEnable);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);
    }
}

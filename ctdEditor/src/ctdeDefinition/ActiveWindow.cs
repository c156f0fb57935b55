using System;
using System.Runtime.InteropServices;
using System.Windows;

namespace Bravenia.UI.ctdeDefinition
{
    /// <summary>
    /// Activates a window and brings it in front of the others; enables or disables a window.
    /// </summary>
    public static class ActiveWindow
    {
        public static void ActiveFrontWindow(Window window)
        {
            if (window == null)
            {
                return;
            }
            window.Activate();
            new WindowHelper(window).SetForegroundWindows();
        }

        /// <summary>
        /// Lets a window (by its handle) take input again, or not.
        /// </summary>
        public static bool EnableWindow(IntPtr hWnd, bool enable)
        {
            return NativeEnableWindow(hWnd, enable);
        }

        [DllImport("user32.dll", EntryPoint = "EnableWindow")]
        private static extern bool NativeEnableWindow(IntPtr hWnd, bool bEnable);
    }
}

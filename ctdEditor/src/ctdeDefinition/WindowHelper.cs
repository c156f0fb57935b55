/*
 * Calls SetForegroundWindow on a visible window's handle, then recurses into each window it owns,
 * so owned dialogs follow their owner to the front. ActiveWindow.ActiveFrontWindow uses it right
 * after Activate.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace Bravenia.UI.ctdeDefinition
{
    /// <summary>
    /// Brings a window of the editor, and the windows it owns, to the front.
    /// </summary>
    public class WindowHelper
    {
        private readonly Window m_window;

        public WindowHelper(Window window)
        {
            m_window = window;
        }

        public void SetForegroundWindows()
        {
            if (m_window == null || !m_window.IsVisible)
            {
                return;
            }
            // A zero handle skips only this window's call; its owned windows are still walked.
            IntPtr handle = new WindowInteropHelper(m_window).Handle;
            if (handle != IntPtr.Zero)
            {
                SetForegroundWindow(handle);
            }
            foreach (Window owned in m_window.OwnedWindows)
            {
                new WindowHelper(owned).SetForegroundWindows();
            }
        }

        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);
    }
}

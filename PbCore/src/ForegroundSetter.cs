/*
 * Brings a window forward either by its native handle or as a WPF Window, doing nothing for a zero
 * handle or a null window.
 */
using System;
using System.Windows;

namespace PbCore
{
    /// <summary>
    /// Brings a window to the front.
    /// </summary>
    public static class ForegroundSetter
    {
        public static void ActiveForeWindow(IntPtr handle)
        {
            if (IntPtr.Zero != handle)
            {
                APIs.SetForegroundWindow(handle);
            }
        }

        public static void ActiveForeWindow(Window window)
        {
            if (null != window)
            {
                window.Activate();
            }
        }
    }
}

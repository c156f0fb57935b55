using System;
using System.Windows;
using System.Windows.Interop;

namespace PbCore
{
    /// <summary>
    /// The Win32 handle of a WPF window (IntPtr.Zero for none).
    /// </summary>
    public static class WindowHandleGetter
    {
        public static IntPtr GetWindowHandle(Window window)
        {
            if (null == window)
            {
                return IntPtr.Zero;
            }
            return new WindowInteropHelper(window).Handle;
        }
    }
}

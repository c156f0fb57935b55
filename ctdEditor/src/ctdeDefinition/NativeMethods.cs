using System;
using System.Runtime.InteropServices;

namespace Bravenia.UI.ctdeDefinition
{
    /// <summary>
    /// Calls into the desktop window manager. DwmGetCompositionTimingInfoLocal asks DWM for the
    /// window's composition timing, which turns composition (and with it the title bar's drop
    /// shadow) on for that window; without DWM nothing happens.
    /// </summary>
    public class NativeMethods
    {
        private static readonly NativeMethods m_instance = new NativeMethods();

        public static NativeMethods Instance()
        {
            return m_instance;
        }

        public bool DwmGetCompositionTimingInfoLocal(IntPtr hwnd)
        {
            try
            {
                DWM_TIMING_INFO info = new DWM_TIMING_INFO();
                info.cbSize = Marshal.SizeOf(typeof(DWM_TIMING_INFO));
                return DwmGetCompositionTimingInfo(hwnd, ref info) == 0;
            }
            catch (DllNotFoundException)
            {
                return false;
            }
            catch (EntryPointNotFoundException)
            {
                return false;
            }
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct DWM_TIMING_INFO
        {
            public int cbSize;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 280)]
            public byte[] rest;
        }

        [DllImport("dwmapi.dll")]
        private static extern int DwmGetCompositionTimingInfo(IntPtr hwnd, ref DWM_TIMING_INFO pTimingInfo);
    }
}

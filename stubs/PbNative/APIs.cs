// Stands in for the Windows API calls (user32, wtsapi32, advapi32) that the movie story maker
// makes: finding a window, the processes of the sessions and their accounts are the Windows
// calls themselves; windows are not shown, destroyed or brought forward, and menus are left as
// they are.
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace PbCore
{
    public static class APIs
    {
        public const int SC_CLOSE = 0xF060;
        public const int MF_BYCOMMAND = 0x0;
        public const int MF_ENABLED = 0x0;
        public const int MF_GRAYED = 0x1;

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr FindWindow(string className, string windowName);

        public static bool ShowWindow(IntPtr hWnd, int command)
        {
            return false;
        }

        public static bool DestroyWindow(IntPtr hWnd)
        {
            return false;
        }

        public static bool SetForegroundWindow(IntPtr hWnd)
        {
            return false;
        }

        public static IntPtr GetSystemMenu(IntPtr hWnd, int revert)
        {
            return IntPtr.Zero;
        }

        public static int EnableMenuItem(IntPtr hMenu, int item, int enable)
        {
            return -1;
        }

        /// <summary>
        /// The ANSI call: WTS_PROCESS_INFO holds the process name as an ANSI string.
        /// </summary>
        [DllImport("wtsapi32.dll", CharSet = CharSet.Ansi)]
        public static extern bool WTSEnumerateProcesses(IntPtr server, int reserved, int version, ref IntPtr processInfo, ref int count);

        [DllImport("wtsapi32.dll")]
        public static extern void WTSFreeMemory(IntPtr memory);

        [DllImport("advapi32.dll", CharSet = CharSet.Auto)]
        public static extern bool LookupAccountSid(string systemName, int sid, StringBuilder name, ref uint nameSize,
            StringBuilder domainName, ref uint domainSize, ref SID_NAME_USE use);
    }
}

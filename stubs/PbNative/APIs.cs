// Stands in for the Windows API calls (user32, wtsapi32, advapi32) that the movie story maker
// makes: no window is found, no session list or account is read, and menus are left as they are.
using System;
using System.Text;

namespace PbCore
{
    public static class APIs
    {
        public const int SC_CLOSE = 0xF060;
        public const int MF_BYCOMMAND = 0x0;
        public const int MF_ENABLED = 0x0;
        public const int MF_GRAYED = 0x1;

        public static IntPtr FindWindow(string className, string windowName)
        {
            return IntPtr.Zero;
        }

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

        public static bool WTSEnumerateProcesses(IntPtr server, int reserved, int version, ref IntPtr processInfo, ref int count)
        {
            count = 0;
            return false;
        }

        public static void WTSFreeMemory(IntPtr memory)
        {
        }

        public static bool LookupAccountSid(string systemName, int sid, StringBuilder name, ref uint nameSize,
            StringBuilder domainName, ref uint domainSize, ref SID_NAME_USE use)
        {
            return false;
        }
    }
}

// Stand-in for the native C++ helpers of BraveniaUtility (log writer process, power subject,
// timer sleep allowance, auto-play cancel registration, DRP media library). The real ones are Windows DLLs; these keep
// the managed wrappers running: the log goes to System.Diagnostics.Trace, power and auto-play
// calls only record their state, and the DRP media object is created for a file that exists.
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace Bravenia.Utility
{
    public struct ILogWriterProcess { public int Lines; }
    public struct IPowerSubject { public int ScreenLock; public int TimerPowerAllowed; }
    public struct IPowerObserverProxyList { public int Count; }
    public struct IDrpMediaObject { public int Handle; }

    public enum DRP_FRAMERATE_MODE { DRP_FRAMERATE_MODE_NONE = 0 }
    public enum DRP_REPEAT_PATTERN_24P { DRP_REPEAT_PATTERN_24P_NONE = 0 }

    public static unsafe class CLIhelper
    {
        private static uint s_rotCookie;

        public static ILogWriterProcess* CreateLogWriterProcess()
        {
            return (ILogWriterProcess*)Marshal.AllocHGlobal(sizeof(ILogWriterProcess)).ToPointer();
        }

        public static IPowerSubject* CreatePowerProcess()
        {
            IPowerSubject* p = (IPowerSubject*)Marshal.AllocHGlobal(sizeof(IPowerSubject)).ToPointer();
            p->ScreenLock = 0;
            return p;
        }

        public static void delete(ILogWriterProcess* p) { Marshal.FreeHGlobal((IntPtr)p); }
        public static void delete(IPowerSubject* p) { Marshal.FreeHGlobal((IntPtr)p); }

        public static void WriteLog(ILogWriterProcess* p, string file, string function, int line, string message, string state, string user)
        {
            if (p == null) return;
            p->Lines++;
            Trace.WriteLine(string.Format("{0:yyyy/MM/dd HH:mm:ss.fff}\t{1}\t{2}({3})\t{4}\t{5}\t{6}", DateTime.Now, user, file, line, function, message, state));
        }

        public static void SetScreenLock(IPowerSubject* p, bool prevent)
        {
            if (p != null) p->ScreenLock += prevent ? 1 : -1;
        }

        public static void SetTimerPower(IPowerSubject* p, bool allow)
        {
            if (p != null) p->TimerPowerAllowed = allow ? 1 : 0;
        }

        public static uint RegisterQueryCancelAutoPlay() { return ++s_rotCookie; }
        public static void RevokeQueryCancelAutoPlay(uint cookie) { }
    }

    public static unsafe class Module1
    {
        public static uint DrpCreateMediaObjectW(ushort* fileName, IDrpMediaObject** mediaObject, int flags, DRP_FRAMERATE_MODE frameRate, DRP_REPEAT_PATTERN_24P pattern)
        {
            if (!File.Exists(new string((char*)fileName))) return 1u;
            IDrpMediaObject* p = (IDrpMediaObject*)Marshal.AllocHGlobal(sizeof(IDrpMediaObject)).ToPointer();
            p->Handle = 1;
            *mediaObject = p;
            return 0u;
        }
    }
}

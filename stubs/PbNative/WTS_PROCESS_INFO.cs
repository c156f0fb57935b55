// Stands in for the wtsapi32 WTS_PROCESS_INFO structure.
using System.Runtime.InteropServices;

namespace PbCore
{
    [StructLayout(LayoutKind.Sequential)]
    public struct WTS_PROCESS_INFO
    {
        public int SessionID;
        public int ProcessID;
        [MarshalAs(UnmanagedType.LPStr)]
        public string ProcessName;
        public int UserSid;
    }
}

// Stands in for the video content manager's COM service (VcmMgrInterface). No such service runs
// here: asking for its system control gives none, so the program's pause and start requests are
// skipped.
using System;

namespace PbServiceCore.SamuraiComRef.VcmMgrInterface
{
    public enum VCM_MGR_SYSTEM_CONTROL
    {
        VCM_SYSTEM_START,
    }

    public interface IVcmMgrSystemControl
    {
        void RegisterProcess(uint processId, object processInfo);

        object SystemRequest(uint processId, VCM_MGR_SYSTEM_CONTROL control, bool pause);

        void UnRegisterProcess(uint processId, object processInfo);
    }

    public static class VcmMgrInterfaceAPI
    {
        public static void GetIVcmMgrSystemControl(ref IntPtr controlPtr, ref IVcmMgrSystemControl control)
        {
            controlPtr = IntPtr.Zero;
            control = null;
        }

        public static void ReleaseIVcmMgrSystemControl(IntPtr controlPtr, IVcmMgrSystemControl control)
        {
        }
    }
}

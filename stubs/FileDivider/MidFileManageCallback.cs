// Stand-in for the native notification sink of the file divider engine. It lives in unmanaged
// memory, so it keeps its owner through a GCHandle and passes each report on to it.
using System;
using System.Runtime.InteropServices;

namespace Bravenia.Logic.Convertor
{
    public struct MidFileManageCallback
    {
        private IntPtr m_owner;

        public MidFileManageCallback(IFileDividerSink owner)
        {
            m_owner = GCHandle.ToIntPtr(GCHandle.Alloc(owner));
        }

        public void OnNotify(UInt32 status, UInt32 errorCode, UInt32 singlePercent, UInt32 wholePercent,
            UInt32 filesNum, UInt32 finishedFilesNum, UInt32 remainTime, string fileConverting, bool gifRight)
        {
            if (m_owner == IntPtr.Zero)
            {
                return;
            }
            IFileDividerSink owner = (IFileDividerSink)GCHandle.FromIntPtr(m_owner).Target;
            owner.OnFileDividerNotify(status, errorCode, singlePercent, wholePercent,
                filesNum, finishedFilesNum, remainTime, fileConverting, gifRight);
        }

        public void Release()
        {
            if (m_owner != IntPtr.Zero)
            {
                GCHandle.FromIntPtr(m_owner).Free();
                m_owner = IntPtr.Zero;
            }
        }
    }
}

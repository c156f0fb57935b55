using System;
using System.Runtime.InteropServices;

namespace Bravenia.Logic.Convertor
{
    /// <summary>
    /// The rest of the wrapper: it takes the receiver of the status reports and the files to
    /// convert, passes the engine's reports on as msNotifyArg, and frees the unmanaged engine and
    /// callback.
    /// </summary>
    public partial class MidFileManagerWrapper : IFileDividerSink
    {
        public void SetNotify(IMidFileManageCallbackWrapper notify)
        {
            m_pNotify = notify;
        }

        /// <summary>
        /// Hands one source file and the intermediate file to make from it to the engine; the
        /// conversion runs from StartConvert.
        /// </summary>
        unsafe public void AddConvertFile(string sourceFile, string midFile)
        {
            UInt16* source = GetUnmanagedString(sourceFile);
            UInt16* mid = GetUnmanagedString(midFile);
            try
            {
                m_pFileDivider->AddFile(source, mid);
            }
            finally
            {
                Marshal.FreeHGlobal((IntPtr)source);
                Marshal.FreeHGlobal((IntPtr)mid);
            }
        }

        public void OnFileDividerNotify(UInt32 status, UInt32 errorCode, UInt32 singlePercent, UInt32 wholePercent,
            UInt32 filesNum, UInt32 finishedFilesNum, UInt32 remainTime, string fileConverting, bool gifRight)
        {
            msNotifyArg arg = new msNotifyArg();
            arg.ulStatus = status;
            arg.ulErrorCode = errorCode;
            arg.ulSinglePercent = singlePercent;
            arg.ulWholePercent = wholePercent;
            arg.ulFilesNum = filesNum;
            arg.ulFinishedFilesNum = finishedFilesNum;
            arg.ulRemainTime = remainTime;
            arg.fileConverting = fileConverting;
            arg.bGifRight = gifRight;
            if (m_pNotify != null)
            {
                m_pNotify.OnNotifyStatus(arg);
            }
        }

        unsafe private void DisposeResources()
        {
            // The engine is stopped first, so no report reaches the callback after it is freed.
            if (m_pFileDivider != null)
            {
                m_pFileDivider->Release();
                Marshal.FreeHGlobal((IntPtr)m_pFileDivider);
                m_pFileDivider = null;
            }
            if (m_pCallback != null)
            {
                m_pCallback->Release();
                Marshal.FreeHGlobal((IntPtr)m_pCallback);
                m_pCallback = null;
            }
        }
    }
}

/*
 * Wraps a native file divider and its callback, both held in unmanaged memory, so that managed
 * code can start and stop a conversion and get status through IMidFileManageCallbackWrapper. The
 * constructor allocates both native objects and gets the power manager. StartConvert calls
 * PreventScreen and installs the callback as the divider's sink, and StopConvert removes that sink
 * and then calls AllowScreen, so the two are meant to be called as a pair.
 */
using System;
using System.Runtime.InteropServices;

using Bravenia.Utility;
using Bravenia.Logic.Convertor;



namespace Bravenia.Logic.Convertor
{
    public interface IMidFileManageCallbackWrapper
    {
        void OnNotifyStatus(msNotifyArg arg);
    }

    public struct msNotifyArg
    {
        public UInt32 ulStatus;
        public UInt32 ulErrorCode;
        public UInt32 ulSinglePercent;
        public UInt32 ulWholePercent;
        public UInt32 ulFilesNum;
        public UInt32 ulFinishedFilesNum;
        public UInt32 ulRemainTime;
        public string fileConverting;
        public bool bGifRight;


    };
    public partial class MidFileManagerWrapper : IDisposable
    {
        private IMidFileManageCallbackWrapper m_pNotify;
        unsafe private MidFileManageCallback* m_pCallback;
        unsafe private CFileDivider* m_pFileDivider;
        private PowerManager m_powerManager;

        unsafe public MidFileManagerWrapper()
        {
            // AllocHGlobal memory is not tracked by the garbage collector, so a struct is built in
            // place into it and stays until it is freed explicitly.
            m_pFileDivider = (CFileDivider*)Marshal.AllocHGlobal(sizeof(CFileDivider)).ToPointer();
            *m_pFileDivider = new CFileDivider();
            m_pCallback = (MidFileManageCallback*)Marshal.AllocHGlobal(sizeof(MidFileManageCallback)).ToPointer();
            *m_pCallback = new MidFileManageCallback(this);
            m_powerManager = null;
            m_powerManager = PowerManager.GetPowermanager();
        }

        unsafe public void StartConvert()
        {
            m_powerManager.PreventScreen();
            m_pFileDivider->InstallNotificationSink( m_pCallback );
        }

        unsafe public void StopConvert()
        {
            m_pFileDivider->RemoveNotificationSink();
            m_powerManager.AllowScreen();
        }


        /// <summary>
        /// The returned pointer refers to a copy of s in the global heap, and the caller owns that
        /// memory.
        /// </summary>
        private unsafe UInt16* GetUnmanagedString( string s )
        {
            UInt16* us = null;
            try
            {
                IntPtr ip = Marshal.StringToHGlobalAuto( s );
                us = (UInt16*)ip.ToPointer();
            }
            catch( ArgumentException e )
            {
                throw e;
            }
            catch( OutOfMemoryException e )
            {
                throw e;
            }

            return us;
        }
        #region Members of IDisposable

        /// <summary>
        /// Resources are released only when this is called with true, as Dispose does; with false
        /// it does nothing.
        /// </summary>
        protected virtual void Dispose(Boolean bNormalDispose)
        {
            if (bNormalDispose)
            {
                //正常に破棄する
                DisposeResources();
            }
        }

        public void Dispose()
        {
            Dispose( true );
            GC.SuppressFinalize( this );
        }

        #endregion
    }
}

/*
 * Sends system start requests for the current process to a manager COM interface that is obtained
 * on first use. Start registers the process id, requests start with false, then unregisters. Pause
 * makes the same start request with true after registering. Any exception in either method is
 * swallowed, so callers get no sign of failure.
 */
using System;
using System.Diagnostics;
using PbServiceCore.SamuraiComRef.VcmMgrInterface;

namespace PbApplication
{
    public class VcmMgrControl:IDisposable
    {
        public void Start()
        {
            try
            {
                EnsureControl();

                if (m_control != null)
                {
                    object processInfo = new object();
                    uint processId = (uint)System.Diagnostics.Process.GetCurrentProcess().Id;

                    m_control.RegisterProcess(processId, processInfo);

                    processInfo = m_control.SystemRequest(processId, VCM_MGR_SYSTEM_CONTROL.VCM_SYSTEM_START, false);

                    m_control.UnRegisterProcess(processId, processInfo);
                }
            }
            catch
            { }
        }

        public void Pause()
        {
            try
            {
                EnsureControl();

                if (m_control != null)
                {
                    object processInfo = new object();
                    uint processId = (uint)System.Diagnostics.Process.GetCurrentProcess().Id;

                    m_control.RegisterProcess(processId, processInfo);

                    processInfo = m_control.SystemRequest(processId, VCM_MGR_SYSTEM_CONTROL.VCM_SYSTEM_START, true);
                }
            }
            catch
            { }
        }

        private void EnsureControl()
        {
            if (null == m_control)
            {
                // The pointer and interface are obtained once and reused until Dispose releases
                // them.
                VcmMgrInterfaceAPI.GetIVcmMgrSystemControl(ref m_controlPtr, ref m_control);
            }
        }

        IntPtr m_controlPtr = IntPtr.Zero;
        IVcmMgrSystemControl m_control;

        #region Dispose()

        bool m_dispose = false;

        #region IDisposable 成员

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        /// <summary>
        /// The flag makes repeat calls do nothing, and the interface is released only when
        /// disposing is true.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (!m_dispose)
            {
                if (disposing)
                {
                    VcmMgrInterfaceAPI.ReleaseIVcmMgrSystemControl(m_controlPtr, m_control);
                }
                m_dispose = true;
            }
        }
        #endregion
    }
}

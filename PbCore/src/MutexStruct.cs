using System;
using System.Threading;

namespace PbCore
{
    /// <summary>
    /// A named mutex with the key it is kept under in PbMutexManager and whether this process
    /// created it.
    /// </summary>
    public class MutexStruct
    {
        private Mutex m_Mutex;
        private bool m_IsNew;
        private bool m_Owned;
        private string m_Guid;

        public MutexStruct(Mutex mutex, bool isNew, string guid)
        {
            m_Mutex = mutex;
            m_IsNew = isNew;
            m_Owned = isNew;
            m_Guid = guid;
        }

        public string Guid
        {
            get { return m_Guid; }
        }

        /// <summary>
        /// True when this process created the mutex.
        /// </summary>
        public bool IsNew
        {
            get { return m_IsNew; }
        }

        /// <summary>
        /// Waits until the owner releases the mutex, then owns it (it stays not new).
        /// </summary>
        public void WaitOne()
        {
            try
            {
                m_Mutex.WaitOne();
            }
            catch (AbandonedMutexException)
            {
            }
            m_Owned = true;
        }

        /// <summary>
        /// Releases the ownership and closes the handle.
        /// </summary>
        public void Release()
        {
            ReleaseNotClose();
            Close();
        }

        /// <summary>
        /// Releases the ownership and keeps the handle open.
        /// </summary>
        public void ReleaseNotClose()
        {
            if (m_Owned)
            {
                try
                {
                    m_Mutex.ReleaseMutex();
                }
                catch (ApplicationException)
                {
                }
                m_Owned = false;
            }
        }

        public void Close()
        {
            m_Mutex.Close();
        }
    }
}

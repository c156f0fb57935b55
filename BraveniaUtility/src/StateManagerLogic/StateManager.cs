/*
 * Single shared holder of editor state: the current disc type and the current state, each kept as
 * any enum value, plus three change flags. The flags cascade downward, so marking the project
 * changed also marks the preview and the project data, and marking the preview changed also marks
 * the data. Callers reach it through GetStateManagerInstance; disposing clears the static
 * reference, so the next call builds a fresh instance with every flag false.
 */
using System;


namespace Bravenia.Utility.StateManagerLogic
{
    /// <summary>
    /// Numeric codes for disc formats, with zero meaning unknown; SetDiscType accepts any enum, so
    /// values outside these are not rejected.
    /// </summary>
    public enum DISCENUM
    {
        DISC_FORMAT_DVDVR = 5,    // DVD-VR
        DISC_FORMAT_BDAV=4,       // BD-AV
        DISC_FORMAT_BDJ=3,        // BD-J
        DISC_FORMAT_HDMV=2,       // HD-MV
        DISC_FORMAT_DVDVIDEO=1,
        DISC_FORMAT_UNKNOWN=0
    }
    public class StateManager:IDisposable
    {
        private static StateManager m_pStateManager = null;

 
        #region Private Method
         
        private StateManager()
        {
            m_projectChange = false;
            m_previewChange = false;
            m_projectDataChange = false;
        }
        private void ReleaseInstance()
        {
            if (null != m_pStateManager)
            {
                IDisposable pDispose = m_pStateManager as IDisposable;
                if (null != pDispose)
                    pDispose.Dispose();
            }
        }
        #endregion

        #region IDisposable implement

        /// <summary>
        /// m_pStateManager is the one instance GetStateManagerInstance hands out, usually this
        /// object, so it is cleared before its Dispose is called; the nested call then finds null
        /// and returns instead of recursing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (null != m_pStateManager)
                {
                    IDisposable pDispose = m_pStateManager as IDisposable;
                    m_pStateManager = null;
                    if (null != pDispose)
                        pDispose.Dispose();
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        #region Public Method
        public static StateManager GetStateManagerInstance()
        {
            if (m_pStateManager == null)
            {
                m_pStateManager = new StateManager();
            }
            return m_pStateManager;
        }


        public void SetDiscType(System.Enum m_discEnum)
        {
            this.m_discEnum = m_discEnum;
        }
        public void SetCurState(System.Enum m_stateEnum)
        {
            this.m_stateEnum = m_stateEnum;
        }

        public System.Enum GetDiscType()
        {
            return m_discEnum;
        }

        public System.Enum GetCurState()
        {
            return m_stateEnum;
        }



        /// <summary>
        /// Setting true also sets the preview and data flags, while setting false clears only the
        /// project flag; for example, SetProjectChange(true) followed by SetProjectChange(false)
        /// leaves preview and data true.
        /// </summary>
        public void SetProjectChange(bool flag)
        {
            m_projectChange = flag;
            if (flag == true)
            {
                m_previewChange = true;
                m_projectDataChange = true;
            }
        }
        public bool GetProjectChange()
        {
            return m_projectChange;
        }
        /// <summary>
        /// Only a true value cascades, and only to the data flag; false leaves the data flag as it
        /// was.
        /// </summary>
        public void SetPreviewChange(bool flag)
        {
            m_previewChange = flag;
            if (flag == true)
            {
                m_projectDataChange = true;
            }
        }
        public bool GePreviewChange()
        {
            return m_previewChange;
        }
        public void SetProjectDataChange(bool flag)
        {
            m_projectDataChange = flag;
        }
        public bool GetProjectDataChange()
        {
            return m_projectDataChange;
        }
        #endregion

        private System.Enum m_discEnum;
        private System.Enum m_stateEnum;
        private bool  m_projectChange; 
        private bool  m_previewChange;
        private bool  m_projectDataChange;
    }
   
}

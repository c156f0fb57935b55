/*
 * Wraps a native auto-play cancel registration: Register stores the cookie returned by CLIhelper,
 * and Revoke hands it back and resets it, so zero doubles as the marker for nothing registered.
 */
using System;

namespace Bravenia.Utility
{
    public class QueryCancelAutoPlayWrapper : IDisposable
    {
        //construction method
        public QueryCancelAutoPlayWrapper()
        {
            m_dwRegisterRot = 0;
        }
        private void Release()
        {

        }

        /// <summary>
        /// Registers the auto-play cancel handler while the editor owns the drive.
        /// </summary>
        public void Register()
        {
            // Skipped while a cookie is held, so repeated calls register only once.
            if (m_dwRegisterRot == 0)
            {
                m_dwRegisterRot = CLIhelper.RegisterQueryCancelAutoPlay();
            }
        }

        public void Revoke()
        {
            if (m_dwRegisterRot != 0)
            {
                CLIhelper.RevokeQueryCancelAutoPlay(m_dwRegisterRot);
                m_dwRegisterRot = 0;
            }
        }

        #region IDisposable Implement

        /// <summary>
        /// Does nothing, so disposing leaves any registration in place; Revoke has to be called
        /// first.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        //data member
        private uint m_dwRegisterRot;

    }
}

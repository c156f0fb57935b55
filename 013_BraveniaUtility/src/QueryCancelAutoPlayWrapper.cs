using System;

namespace Bravenia.Utility
{
    /// <summary>
    /// Holds only an integer field, and its Dispose methods do nothing.
    /// </summary>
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

        #region IDisposable Implement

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

/*
 * Disposable converter meant to turn a numeric player error code into text; as written, the
 * conversion returns an empty string for every code, and disposing releases nothing, so holding
 * one costs no resources.
 */
using System;

namespace Bravenia.Utility
{
    public class ErrorCodeConvertor : IDisposable
    {
        #region Constructor
        public ErrorCodeConvertor()
        {

        }
        #endregion

        #region Private Method
        private void Release()
        {
        }
        #endregion
        #region Public Method

        public string PlayerErrorToString(uint drpError)
        {
            return string.Empty;
        }
        #endregion

        #region IDisposable implement
        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}

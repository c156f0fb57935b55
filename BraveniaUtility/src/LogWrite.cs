/*
 * Process-wide logger: one lazily made LogWrite object fronts a native writer held in a static
 * pointer, and every Log call hands its trace fields to that writer through CLIhelper.
 * FreeInstance and Dispose both delete the same writer, and each sets the pointer to null
 * afterwards, so whichever runs second finds null and deletes nothing.
 */
using System;

namespace Bravenia.Utility
{
    public class LogWrite:IDisposable
    {
        private static LogWrite m_pLog = null;
        /// <summary>
        /// Static, not per instance, so FreeInstance can reach it without an object; it is the
        /// single writer that all Log calls share.
        /// </summary>
        unsafe private static ILogWriterProcess* m_pLogWriter = null;

        unsafe private LogWrite()
        {
            m_pLogWriter = null;
            m_pLogWriter = CLIhelper.CreateLogWriterProcess();
        }
        public static LogWrite GetLogWrite()
        {
            if(null == m_pLog)
            {
                m_pLog = new LogWrite();
            }
            return m_pLog;
        }
        /// <summary>
        /// Clears only the writer, not m_pLog, so a later GetLogWrite returns this same object with
        /// a null writer instead of building a new one.
        /// </summary>
        unsafe public static void FreeInstance()
        {
            if (null != m_pLogWriter)
            {
                CLIhelper.delete(m_pLogWriter);
                m_pLogWriter = null;
            }
        }
        unsafe private void ReleaseLogWriter()
        {
            if (null != m_pLogWriter)
            {
                CLIhelper.delete(m_pLogWriter);
                m_pLogWriter = null;
            }
        }

        /// <summary>
        /// Hands one trace line (source file, function, line, message, state, user) to the shared
        /// writer; nothing is written once the writer has been freed.
        /// </summary>
        unsafe public void Log(string file, string function, int line, string message, string state, string user)
        {
            CLIhelper.WriteLog(m_pLogWriter, file, function, line, message, state, user);
        }

        #region IDisposable implement
        unsafe protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (null != m_pLogWriter)
                {
                    CLIhelper.delete(m_pLogWriter);
                    m_pLogWriter = null;
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    };

}

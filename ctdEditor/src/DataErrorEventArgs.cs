/*
 * Event data carrying an album count and an arbitrary data object, plus a reload flag that starts
 * false. AlbumCount and IsReload are settable, so handlers can change them on the shared instance
 * and the code raising the event can read the change back.
 */
using System;

namespace Bravenia.UI.Base
{
    public class DataErrorEventArgs : EventArgs
    {

        #region Member Variable

            private bool m_IsReload;
            private int m_AlbumCount;
            private Object m_Data;

        #endregion

        #region constructor

            public DataErrorEventArgs(int albumCount, Object data)
            {
                m_Data = data;
                m_AlbumCount = albumCount;
                // Reload is off by default; only a setter on IsReload turns it on.
                m_IsReload = false;
            }

        #endregion

        #region Property

            public Object Data
            {
                get { return m_Data; }
            }

            public int AlbumCount
            {
                get { return m_AlbumCount; }
                set { m_AlbumCount = value; }
            }

            public bool IsReload
            {
                get { return m_IsReload; }
                set { m_IsReload = value; }
            }
        #endregion

    }
}

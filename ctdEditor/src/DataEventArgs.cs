/*
 * Generic event data that wraps one value of type T, fixed at construction and exposed read-only
 * through Data.
 */
using System;

namespace Bravenia.UI.Base
{
    public class DataEventArgs<T> : EventArgs
    {

        #region Member Variable

            private T m_Data;

        #endregion

        #region constructor

            public DataEventArgs(T data)
            {
                m_Data = data;
            }

        #endregion

        #region Property

            public T Data 
            {
                get { return m_Data; }
            }

        #endregion

    }
}

/*
 * Event data for progress reports, holding a current value and a total that are fixed at
 * construction and read-only. Neither value is checked, so a consumer computing a ratio must
 * itself handle a total of zero or a current value above the total.
 */
using System;

namespace Bravenia.UI.Base
{
    public class ProgressWorkingEventArgs : EventArgs
    {

        #region Member Variable

            private int m_CurrentValue;
            private int m_TotalValue;

        #endregion

        #region constructor

            public ProgressWorkingEventArgs(int curvalue, int totalvalue)
            {
                m_CurrentValue = curvalue;
                m_TotalValue = totalvalue;
            }

        #endregion

        #region Property

            public int CurrentValue
            {
                get { return m_CurrentValue; }
            }

            public int TotalValue
            {
                get { return m_TotalValue; }
            }

        #endregion

    }
}

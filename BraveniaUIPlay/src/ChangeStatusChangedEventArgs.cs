/*
 * Event data carrying the ChangeStatus a button switched to; it is fixed at construction and is
 * read-only.
 */
using System;

namespace Bravenia.UI.Play
{
    /// <summary>
    /// The new status of a ChangeButtonBase.
    /// </summary>
    public class ChangeStatusChangedEventArgs : EventArgs
    {
        private readonly ChangeStatus m_status;

        public ChangeStatusChangedEventArgs(ChangeStatus status)
        {
            m_status = status;
        }

        public ChangeStatus Status
        {
            get { return m_status; }
        }
    }
}

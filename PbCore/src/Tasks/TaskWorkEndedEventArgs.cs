using System;

namespace PbCore
{
    /// <summary>A background task has done all its work (or was stopped).</summary>
    public class TaskWorkEndedEventArgs : EventArgs
    {
        private readonly bool m_IsStopped;

        public TaskWorkEndedEventArgs(bool isStopped)
        {
            m_IsStopped = isStopped;
        }

        public bool IsStopped
        {
            get { return m_IsStopped; }
        }
    }
}

/*
 * Defines the event-argument types used for detail-setting events. ProgressFinishedEventArgs
 * carries no data. ValueChangingEventArgs extends CancelEventArgs with an old and a new integer,
 * so a handler can set Cancel to veto the pending change. ValueChangedEventArgs reports the same
 * pair after the change has happened and cannot be cancelled.
 */
using System;

namespace Bravenia.UI.DiscDetailSetting
{
    /// <summary>
    /// Class to save ProgressFinished Eventof DetailSetting
    /// </summary>
    public class ProgressFinishedEventArgs : EventArgs
    {
        public ProgressFinishedEventArgs()
        {
        }
    }

    /// <summary>
    /// Class to save Value changing Event of DetailSetting
    /// </summary>
    public class ValueChangingEventArgs : System.ComponentModel.CancelEventArgs
    {
        /// <summary>
        /// The two-argument constructor passes this value, so a ValueChangingEventArgs built
        /// without an explicit flag starts with Cancel false.
        /// </summary>
        private const bool CANCEL_DEFAULT = false;
        int m_oldValue;
        int m_newValue;

        // This is CancelEventArgs
        public ValueChangingEventArgs(int oldValue, int newValue)
            :
            this(oldValue, newValue, CANCEL_DEFAULT)
        {
        }

        /// <summary>
        /// Chained from the two-argument overload; stores both values and applies the given initial
        /// Cancel state.
        /// </summary>
        public ValueChangingEventArgs(int oldValue, int newValue, bool cancel)
            :
            base(cancel)
        {
            m_oldValue = oldValue;
            m_newValue = newValue;

            this.Cancel = cancel;
        }

        /// <summary>
        /// Value before the change; set once in the constructor and read-only afterwards.
        /// </summary>
        public int OldValue
        {
            get
            {
                return m_oldValue;
            }
        }

        public int NewValue
        {
            get
            {
                return m_newValue;
            }
        }
    }

    /// <summary>
    /// Class to save Value change Event of DetailSetting
    /// </summary>
    public class ValueChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Both values are fixed at construction; the class exposes no setters.
        /// </summary>
        private int m_oldValue;
        private int m_newValue;

        public ValueChangedEventArgs(int oldValue, int newValue)
        {
            m_oldValue = oldValue;
            m_newValue = newValue;
        }

        public int OldValue
        {
            get
            {
                return m_oldValue;
            }
        }

        public int NewValue
        {
            get
            {
                return m_newValue;
            }
        }
    }
}

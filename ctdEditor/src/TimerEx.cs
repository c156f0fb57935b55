/*
 * System.Timers.Timer that defaults to a 300 ms interval and carries an arbitrary Sender object
 * for its elapsed handlers.
 */
using System.Timers;

namespace Bravenia.UI.Base
{
    public class TimerEx : Timer
    {
        private object m_sender;

        public TimerEx(object sender)
        {
            m_sender = sender;
            Interval = 300d;
        }

        public object Sender
        {
            get { return m_sender; }
            set { m_sender = value; }
        }
    }
}

using System;

namespace Bravenia.UI.MusicBox
{
    public delegate void TimerTickEventHandler(object sender, TimerTickEventArgs e);

    /// <summary>
    /// The arguments given to the timer before it started.
    /// </summary>
    public class TimerTickEventArgs : EventArgs
    {
        private object[] m_args;

        public TimerTickEventArgs(object[] args)
        {
            m_args = args;
        }

        public object[] Args
        {
            get { return m_args; }
        }
    }
}

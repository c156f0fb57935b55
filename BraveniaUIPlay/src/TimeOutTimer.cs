using System;
using System.Windows.Forms;

namespace Bravenia.UI.Play
{
    /// <summary>
    /// TimeOutTimer
    /// </summary>
    public class TimeOutTimer
    {
        /// <summary>
        /// EventHandlerの宣言
        /// </summary>
        public event DownloadTimeOutEventHandler TimeOutEvent;

        /// <summary>
        /// Timer
        /// </summary>
        private Timer m_TimeOutTimer;

        /// <summary>
        /// ミリ秒
        /// </summary>
        private const Int32 TIMEOUTMILLISECOND = 10000;

        /// <summary>
        /// Constructor
        /// </summary>
        public TimeOutTimer()
        {
            // A Windows Forms timer raises Tick on the thread that owns its message loop, so the
            // timeout handler runs there rather than on a pool thread.
            m_TimeOutTimer = new System.Windows.Forms.Timer();
            // Ten seconds pass between starting and the first TimeOutEvent; the timer keeps firing
            // every ten seconds until TimeOutListenStop is called.
            m_TimeOutTimer.Interval = TIMEOUTMILLISECOND;
            m_TimeOutTimer.Tick += new EventHandler(this.TimeOut);
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            // The timer is stopped before disposal so that no Tick arrives while it is being torn
            // down.
            m_TimeOutTimer.Stop();
            m_TimeOutTimer.Dispose();
        }

        /// <summary>
        /// TimerStart
        /// </summary>
        public void TimeOutListenStart()
        {
            m_TimeOutTimer.Start();
        }

        /// <summary>
        /// TimerStop
        /// </summary>
        public void TimeOutListenStop()
        {
            m_TimeOutTimer.Stop();
        }

        /// <summary>
        /// Timeout
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">EventArgs</param>
        private void TimeOut(Object sender, EventArgs e)
        {
            // With no subscriber the tick is ignored; the timer's own sender and arguments are
            // passed through unchanged.
            if (TimeOutEvent != null)
            {
                this.TimeOutEvent(sender, e);
            }
        }
    }
}

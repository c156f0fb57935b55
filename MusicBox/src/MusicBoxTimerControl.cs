/*
 * Wraps a DispatcherTimer as a one-shot delay. Start arms it, and the first tick stops it before
 * raising TimerTick with whatever Args held at that moment. Ticks run on the dispatcher passed in,
 * or on the constructing thread's dispatcher when that is null.
 */
using System;
using System.Windows.Threading;

namespace Bravenia.UI.MusicBox
{
    /// <summary>
    /// One-shot delay on the UI thread's dispatcher (the current one when none is given).
    /// </summary>
    public class MusicBoxTimerControl : IMusicBoxTimerControl
    {
        private DispatcherTimer m_timer;
        private object[] m_args;

        public event TimerTickEventHandler TimerTick;

        public MusicBoxTimerControl(TimeSpan interval, DispatcherPriority priority, Dispatcher dispatcher)
        {
            m_timer = new DispatcherTimer(interval, priority, new EventHandler(OnTick), dispatcher ?? Dispatcher.CurrentDispatcher);
            // The DispatcherTimer constructor that takes a callback starts the timer, so it is
            // stopped here and runs only once Start is called.
            m_timer.Stop();
        }

        public object[] Args
        {
            get { return m_args; }
            set { m_args = value; }
        }

        public void Start()
        {
            m_timer.Start();
        }

        public void Stop()
        {
            m_timer.Stop();
        }

        private void OnTick(object sender, EventArgs e)
        {
            m_timer.Stop();
            TimerTickEventHandler handler = TimerTick;
            if (handler != null)
            {
                handler(this, new TimerTickEventArgs(m_args));
            }
        }
    }
}

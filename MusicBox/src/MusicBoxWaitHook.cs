using System;
using System.Windows.Input;
using System.Windows.Threading;

namespace Bravenia.UI.MusicBox
{
    /// <summary>
    /// Shows the wait cursor until the UI thread is idle again, or until it is turned off.
    /// </summary>
    public class MusicBoxWaitHook
    {
        private bool m_isWaiting;

        public void ChangeWaitCursor(bool isWait)
        {
            if (!isWait)
            {
                m_isWaiting = false;
                Mouse.OverrideCursor = null;
                return;
            }
            if (m_isWaiting)
            {
                return;
            }
            m_isWaiting = true;
            Mouse.OverrideCursor = Cursors.Wait;
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() => ChangeWaitCursor(false)));
        }
    }
}

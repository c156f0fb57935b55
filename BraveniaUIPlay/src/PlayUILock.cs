using System.Windows;
using System.Windows.Input;

namespace Bravenia.UI.Play
{
    /// <summary>
    /// Keeps the user out of a preview window while its player is being set up: the window's
    /// content is disabled and the wait cursor shown until UnLockPlayUI.
    /// </summary>
    internal class PlayUILock
    {
        private readonly Window m_window;
        private bool m_isLocked;

        public PlayUILock(Window window)
        {
            m_window = window;
        }

        public void LockPlayUI()
        {
            if (m_isLocked)
            {
                return;
            }
            m_isLocked = true;
            UIElement content = m_window.Content as UIElement;
            if (content != null)
            {
                content.IsEnabled = false;
            }
            Mouse.OverrideCursor = Cursors.Wait;
        }

        public void UnLockPlayUI()
        {
            if (!m_isLocked)
            {
                return;
            }
            m_isLocked = false;
            UIElement content = m_window.Content as UIElement;
            if (content != null)
            {
                content.IsEnabled = true;
            }
            Mouse.OverrideCursor = null;
        }
    }
}

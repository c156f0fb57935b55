using System.Threading;
using System.Windows;

namespace Bravenia.UI.ctdeDefinition
{
    /// <summary>
    /// Holds the editor's current main window (the material tray, then the main window).
    /// WaitWindowEvent is set while a main window exists, so that the updater's callbacks can wait
    /// for one to own their dialogs.
    /// </summary>
    public class CurrentMainWindowManager
    {
        private static readonly CurrentMainWindowManager m_instance = new CurrentMainWindowManager();
        private readonly ManualResetEvent m_waitWindowEvent = new ManualResetEvent(false);
        private Window m_currentMainWindow;

        public static CurrentMainWindowManager Instance
        {
            get { return m_instance; }
        }

        public Window CurrentMainWindow
        {
            get { return m_currentMainWindow; }
            set
            {
                m_currentMainWindow = value;
                if (value != null)
                {
                    m_waitWindowEvent.Set();
                }
                else
                {
                    m_waitWindowEvent.Reset();
                }
            }
        }

        public ManualResetEvent WaitWindowEvent
        {
            get { return m_waitWindowEvent; }
        }
    }
}

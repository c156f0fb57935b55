using System.Windows;

namespace Bravenia.UI.ctdeDefinition
{
    /// <summary>
    /// Keeps the editor's windows together: when one of them changes state (SyncWindowState), every
    /// window listening on WindowStateUpdateEvent brings itself to the front.
    /// </summary>
    public static class SyncWindowStateMgr
    {
        public static event GenericEventHandler WindowStateUpdateEvent;

        public static void SyncWindowState(Window window)
        {
            if (window == null || window.WindowState == WindowState.Minimized)
            {
                return;
            }
            GenericEventHandler handler = WindowStateUpdateEvent;
            if (handler != null)
            {
                handler();
            }
        }
    }
}

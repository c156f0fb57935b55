using System.Windows;

namespace Bravenia.UI.ctdeDefinition
{
    /// <summary>
    /// Activates a window and brings it in front of the others.
    /// </summary>
    public static class ActiveWindow
    {
        public static void ActiveFrontWindow(Window window)
        {
            if (window == null)
            {
                return;
            }
            window.Activate();
            new WindowHelper(window).SetForegroundWindows();
        }
    }
}

// Stands in for the Windows taskbar button's progress (ITaskbarList3) as the editor's progress
// dialog drives it. There is no taskbar here: the progress is shown nowhere.
using System;

namespace Bravenia.UI.ctdeControls
{
    public class Taskbar
    {
        private static readonly Taskbar m_Instance = new Taskbar();

        public static Taskbar Instance
        {
            get { return m_Instance; }
        }

        public void SetProgressState(IntPtr hwnd, TaskbarButtonProgressState state)
        {
        }

        public void SetProgressValue(IntPtr hwnd, int value, int maximum)
        {
        }
    }
}

// Stands in for the Windows taskbar button progress (ITaskbarList3). There is no taskbar here:
// the progress is shown nowhere.
using System;
using PbCore;

namespace PbControls
{
    public class Taskbar
    {
        private static Taskbar m_Instance = new Taskbar();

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

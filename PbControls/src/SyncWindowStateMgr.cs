using System.Windows;

namespace PbControls
{
    /// <summary>
    /// Keeps an owner window in step with its dialog: minimizing the dialog minimizes the owner
    /// (remembering its state), restoring the dialog restores the owner to that state.
    /// </summary>
    public static class SyncWindowStateMgr
    {
        public static void SyncWindowState(ISyncWindowStateChild child)
        {
            if (child == null || child.WPFWindow == null || child.WPFWindow.Owner == null)
            {
                return;
            }
            if (child.ChildState == WindowState.Minimized)
            {
                if (child.OwnerCurrentState != WindowState.Minimized)
                {
                    child.OwnerLastState = child.OwnerCurrentState;
                    child.OwnerCurrentState = WindowState.Minimized;
                }
            }
            else if (child.OwnerCurrentState == WindowState.Minimized)
            {
                child.OwnerCurrentState = child.OwnerLastState;
                child.ActiveParentWindow();
                child.ActiveChild();
            }
        }
    }
}

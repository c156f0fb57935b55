using System;
using System.Windows;

namespace PbControls
{
    /// <summary>A dialog that is minimized and restored together with its owner window.</summary>
    public interface ISyncWindowStateChild
    {
        System.Windows.Forms.IWin32Window WinForm { get; }
        Window WPFWindow { get; }
        IntPtr Handle { get; }
        WindowState OwnerCurrentState { get; set; }
        WindowState OwnerLastState { get; set; }
        WindowState ChildState { get; }
        void ActiveParentWindow();
        void ActiveChild();
    }
}

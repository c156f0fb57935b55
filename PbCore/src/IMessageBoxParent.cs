using System;
using System.Windows;

namespace PbCore
{
    /// <summary>
    /// A window that owns the program's message boxes.
    /// </summary>
    public interface IMessageBoxParent
    {
        IntPtr Handle { get; }

        System.Windows.Forms.IWin32Window WinForm { get; }

        Window WPFWindow { get; }
    }
}

using System;

namespace Bravenia.UI.ResourceLoad
{
    /// <summary>
    /// What a shown file dialog answers.
    /// </summary>
    public enum VistaFileDialogResualt
    {
        OK,
        Cancel,
        Yes,
        No,
    }

    /// <summary>
    /// The parts that the open and save dialogs share: title, owner window and Show.
    /// </summary>
    public interface IVistaFileDialog
    {
        string Title { get; set; }
        IntPtr HWnd { get; set; }
        VistaFileDialogResualt Show();
    }
}

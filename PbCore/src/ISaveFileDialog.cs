namespace PbCore
{
    /// <summary>
    /// A dialog that picks the file to save to.
    /// </summary>
    public interface ISaveFileDialog
    {
        VistaFileDialogResualt Show();

        string SaveFileName { get; }
    }
}

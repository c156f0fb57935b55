namespace PbCore
{
    /// <summary>
    /// A dialog that picks existing files.
    /// </summary>
    public interface IOpenFileDialog
    {
        VistaFileDialogResualt Show();

        string[] FileNames { get; }
    }
}

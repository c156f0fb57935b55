namespace PbCore
{
    /// <summary>
    /// How a file dialog was closed.
    /// </summary>
    public enum VistaFileDialogResualt
    {
        Cancel,
        OK,
        Ok = OK,
    }
}

namespace PbCore
{
    /// <summary>
    /// The kinds of file the command line and the file dialogs accept.
    /// </summary>
    public enum FileType
    {
        Material,
        Timeline,
        Project,
        Input,
    }
}

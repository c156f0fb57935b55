namespace Briradex.Export
{
    /// <summary>
    /// Where the movie goes: a file, a web service or a disc.
    /// </summary>
    public enum ExportOptionType
    {
        EotUnknown,
        EotExportFile,
        EotWebUpload,
        EotExportToDisc,
    }
}

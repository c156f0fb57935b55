namespace Briradex.Export
{
    /// <summary>
    /// The result of an export step. ErOK is the name ExporterBase checks the preparation by, and
    /// the exporters' preparation reports ErSucceeded: they are one value.
    /// </summary>
    public enum ExportResult
    {
        ErSucceeded,
        ErOK = ErSucceeded,
        ErError,
        ErCanceled,
    }
}

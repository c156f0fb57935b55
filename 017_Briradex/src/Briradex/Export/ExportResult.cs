namespace Briradex.Export
{
    /// <summary>
    /// How an export step ended.
    /// </summary>
    public enum ExportResult
    {
        ErOK,
        ErSucceeded,
        ErCanceled,
        ErError,
    }
}

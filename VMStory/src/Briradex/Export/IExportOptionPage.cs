namespace Briradex.Export
{
    /// <summary>
    /// A page of the export option dialog; PrepareExport checks and keeps its settings and tells
    /// whether the export may start.
    /// </summary>
    public interface IExportOptionPage
    {
        bool PrepareExport();
    }
}

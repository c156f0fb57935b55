namespace Briradex.Export
{
    /// <summary>
    /// A window that shows a running export: the application asks it to stop and to close when
    /// it quits, and the exporter hears its result when it closes.
    /// </summary>
    public interface IExportProgressWindow
    {
        bool IsStopExportingFile();

        void CloseWindow();

        event ExportProgressFinishedEventHandler ExportFinishedEvent;
    }
}

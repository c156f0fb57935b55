/*
 * Signature of the event a progress window raises when an export finishes.
 */
namespace Briradex.Export
{
    public delegate void ExportProgressFinishedEventHandler(IExportProgressWindow sender, ExportProgressFinishedEventArgs e);
}

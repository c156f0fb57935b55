/*
 * Carries the ExportResult delivered when an export progress run reports it has finished.
 */
using System;
using System.Windows.Controls;

namespace Briradex.Export
{
    public class ExportProgressFinishedEventArgs : EventArgs
    {
        public ExportResult ExportFinishedResult { get; set; }
    }
}

using System;

namespace PbControls
{
    /// <summary>A progress window's work has ended.</summary>
    public class ProgressFinishedEventArgs : EventArgs
    {
    }
}

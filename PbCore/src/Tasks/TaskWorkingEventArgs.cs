using System;

namespace PbCore
{
    /// <summary>One step of a background task; each task hands out its own kind.</summary>
    public class TaskWorkingEventArgs : EventArgs
    {
    }
}

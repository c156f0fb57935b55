/*
 * Event data and handlers for the project's life: creating, saving, and the beginning, end and
 * errors of loading.
 */
using System;

namespace PbCore
{
    /// <summary>
    /// Carries no data; the event itself is the whole message. Saving and the start of loading use
    /// empty data the same way.
    /// </summary>
    public class CreateProjectEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Each handler of this file takes only its event data, with no sender.
    /// </summary>
    public delegate void CreateProjectEventHandler(CreateProjectEventArgs e);

    public class SaveProjectEventArgs : EventArgs
    {
    }

    public delegate void SaveProjectEventHandler(SaveProjectEventArgs e);

    public class LoadProjectBeginEventArgs : EventArgs
    {
    }

    public delegate void LoadProjectBeginEventHandler(LoadProjectBeginEventArgs e);

    public class LoadProjectEndEventArgs : EventArgs
    {
        /// <summary>
        /// Success tells whether the project load finished well.
        /// </summary>
        public LoadProjectEndEventArgs(bool success)
        {
            Success = success;
        }

        public bool Success { get; private set; }
    }

    public delegate void LoadProjectEndEventHandler(LoadProjectEndEventArgs e);

    public class LoadProjectErrorEventArgs : EventArgs
    {
        /// <summary>
        /// Carries the exception that stopped or troubled the load.
        /// </summary>
        public LoadProjectErrorEventArgs(FacadeException exception)
        {
            FacadeException = exception;
        }

        public FacadeException FacadeException { get; private set; }
    }

    public delegate void LoadProjectErrorEventHander(LoadProjectErrorEventArgs e);
}

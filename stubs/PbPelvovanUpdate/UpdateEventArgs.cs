// Stands in for the update service's event data.
using System;

namespace PbCore
{
    /// <summary>
    /// A string the update service was asked for by its ID.
    /// </summary>
    public class StringEventArgs : EventArgs
    {
        public StringEventArgs(int strId, string content)
        {
            STRId = strId;
            Content = content;
        }

        public int STRId { get; private set; }

        public string Content { get; private set; }
    }

    /// <summary>
    /// Which of the update menu items the service offers.
    /// </summary>
    public class MenuItemEventArgs : EventArgs
    {
        public MenuItemEventArgs(bool updateEnable, bool homePageEnable)
        {
            UpdateEnable = updateEnable;
            HomePageEnable = homePageEnable;
        }

        public bool UpdateEnable { get; private set; }

        public bool HomePageEnable { get; private set; }
    }

    /// <summary>
    /// The result of a command: ErrorCode 0 is success.
    /// </summary>
    public class ErrorEventArgs : EventArgs
    {
        public ErrorEventArgs(PelvovanUpdateCommand command, int errorCode)
        {
            Command = command;
            ErrorCode = errorCode;
        }

        public PelvovanUpdateCommand Command { get; private set; }

        public int ErrorCode { get; private set; }
    }

    /// <summary>
    /// A download that the service gave up.
    /// </summary>
    public class DownloadCancelEventArgs : EventArgs
    {
    }
}

using System;

namespace PbCore
{
    public class ExtendIntervalChangedEventArgs : EventArgs
    {
        public ExtendIntervalChangedEventArgs(ulong oldExtendMsec)
        {
            OldExtendMsec = oldExtendMsec;
        }

        /// <summary>
        /// The scene length before the change, in milliseconds.
        /// </summary>
        public ulong OldExtendMsec { get; private set; }
    }

    public delegate void ExtendIntervalChangedEventHandler(ExtendIntervalChangedEventArgs e);
}

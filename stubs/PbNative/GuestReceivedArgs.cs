// Stands in for the process-sharing library: what a later instance handed to the first.
using System;
using System.Collections.ObjectModel;

namespace PbCore
{
    public class GuestReceivedArgs : EventArgs
    {
        private ReadOnlyCollection<string> m_CommandLine;

        public GuestReceivedArgs(ReadOnlyCollection<string> commandLine)
        {
            m_CommandLine = commandLine;
        }

        /// <summary>
        /// The later instance's command line, or null when it gave none.
        /// </summary>
        public ReadOnlyCollection<string> CommandLine
        {
            get { return m_CommandLine; }
        }
    }

    public delegate void GuestReceivedEventHandler(object sender, GuestReceivedArgs e);
}

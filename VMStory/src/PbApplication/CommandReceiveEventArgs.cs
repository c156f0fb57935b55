/*
 * Event data carrying a collection of command-line commands. It keeps the collection reference it
 * was given and exposes it through a getter with no setter.
 */
using System;
using System.Collections.ObjectModel;

namespace PbApplication
{
    public class CommandReceiveEventArgs : EventArgs
    {
        private Collection<ICommandLineCmd> m_CommandCollection;

        public CommandReceiveEventArgs(Collection<ICommandLineCmd> commandCollection)
        {
            m_CommandCollection = commandCollection;
        }
        
        public Collection<ICommandLineCmd> CommandCollection
        {
            get { return m_CommandCollection; }
        }
    }
}

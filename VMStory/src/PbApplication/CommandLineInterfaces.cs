/*
 * Interfaces for command-line commands: each command pairs a CommandOption with a parameter value,
 * and a receiver takes a collection of commands along with the CommandLineMgr.
 */
using System.Collections.ObjectModel;
using PbServiceCore;

namespace PbApplication
{
    public interface ICommandLineCmd
    {
        ICommandLineParameter Parameter { get; }

        CommandOption CommandOption { get; }
    }

    public interface ICommandLineParameter
    {
        /// <summary>
        /// Typed as object, so a receiver must cast the value to the type its option carries.
        /// </summary>
        object CommandValue { get; }
    }

    public interface ICommandReceiver
    {
        void ReceiveCommand(
            CommandLineMgr commandLineMgr,
            Collection<ICommandLineCmd> commandCollection);

        bool CanReceiveCommand { get; }

        CommandOption FirstStarstOption { get; set; }
    }
}

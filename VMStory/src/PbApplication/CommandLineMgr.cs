/*
 * Turns command-line arguments into an ordered list of commands, using the first argument to fix a
 * mode that decides which later commands are kept. Each argument is built into a command together
 * with the full argument list. The mode stays in a field that can be read after the call and is
 * cleared by Reset.
 */
using System.Collections.ObjectModel;

namespace PbApplication
{
    public class CommandLineMgr
    {

        public Collection<ICommandLineCmd> GetCommandList(ReadOnlyCollection<string> CommandLines)
        {
            // Each call starts in unknown mode, so the mode from an earlier call does not carry
            // over.
            m_currentCommandOption = CommandOption.UnKnown;
            Collection<ICommandLineCmd> CommandList = new Collection<ICommandLineCmd>();

            for (int i=0;i<CommandLines.Count ;i++ )
            {
                ICommandLineCmd objCmd = CommandBuilder.BuildMaterialCommand(CommandLines[i], CommandLines);
                // Only the first argument sets the mode. Unknown and directory commands there
                // become material mode, so an unknown first command is then dropped by its own
                // case.
                if (objCmd != null && i==0)
                {
                    m_currentCommandOption = objCmd.CommandOption;
                    if (CommandOption.UnKnown == m_currentCommandOption || CommandOption.Directory == m_currentCommandOption)
                    {
                        m_currentCommandOption = CommandOption.Material;
                    }
                }

                if (objCmd != null)
                {
                    switch (objCmd.CommandOption)
                    {                       
                        case CommandOption.Material:
                        {
                            CommandList.Add(objCmd);
                            break;
                        }
                        case CommandOption.Directory:
                        {
                            CommandList.Add(objCmd);
                            break;
                        }
                        case CommandOption.Project :
                        {
                            // Example: if the first argument yields a material command, a later
                            // project command is dropped; if the first yields a project command,
                            // it is added.
                            if (CommandOption.Project == m_currentCommandOption || CommandOption.UnKnown == m_currentCommandOption)
                            {
                                CommandList.Add(objCmd);
                            }

                            break;
                           
                        }
                        case CommandOption.Input:
                        {
                            CommandList.Add(objCmd);
                            break;
                        }
                        case CommandOption.Quit:
                        {
                            // Quit goes to the front of the list and switches the mode, which
                            // drops any later project or unknown commands.
                            CommandList.Insert(0, objCmd);
                            m_currentCommandOption = CommandOption.Quit;
                            break;
                        }
                        case CommandOption.TempProject :
                        {
                            CommandList.Add(objCmd);
                            break;
                        }
                        case CommandOption.DeleteProject :
                        {
                            CommandList.Add(objCmd);

                            break;
                        }
                        case CommandOption.UnKnown:
                        {
                            // Unknown commands are kept only while no mode has been set, that is,
                            // when the first argument built to null.
                            if (CommandOption.UnKnown == m_currentCommandOption)
                            {
                                CommandList.Add(objCmd);
                            }
                            break;
                        }

                    }

                    
                }
                // Only a first-argument project sets this mode, so the list then holds that single
                // project and later arguments are never built.
                if (CommandOption.Project == m_currentCommandOption)
                {
                    break;
                }
            }
            return CommandList;
        }

        public CommandOption CurrentCommandOption
        {
            get
            {
                return m_currentCommandOption;
            }
        }

        public void Reset()
        {
            m_currentCommandOption = CommandOption.UnKnown;
        }

        CommandOption m_currentCommandOption = CommandOption.UnKnown;
            
    }
}

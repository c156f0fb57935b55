/*
 * Command-line command for the Input option. It holds the InputParameter given at construction and
 * returns it through the Parameter property typed as ICommandLineParameter.
 */
using PbApplication;

namespace PbApplication
{
    public class InputCommand : ICommandLineCmd
    {
        InputParameter m_Parameter;

        public InputCommand(InputParameter parameter)
        {
            m_Parameter = parameter;
        }

        #region ICommandLineCmd 成員

        public ICommandLineParameter Parameter
        {
            get { return m_Parameter; }
        }

        public CommandOption CommandOption
        {
            get { return CommandOption.Input; }
        }

        #endregion

    }
}

/*
 * Wraps a MaterialParameter as a command-line command whose option is always
 * CommandOption.Material. Parameter returns the instance passed to the constructor.
 */
namespace PbApplication
{
    public class MaterialCommand : ICommandLineCmd
    {
        MaterialParameter m_Parameter;

        public MaterialCommand( MaterialParameter parameter )
        {
            m_Parameter = parameter;
        }

        public ICommandLineParameter Parameter
        {
            get
            {
                return m_Parameter;
            }
        }

        public CommandOption CommandOption
        {
            get
            {
                return CommandOption.Material;
            }
        }
    }
}

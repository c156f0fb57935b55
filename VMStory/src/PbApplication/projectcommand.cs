/*
 * Command-line commands that pair a parameter object with a fixed CommandOption. ProjectCommand
 * reports CommandOption.Project and DeleteProjectCommand reports CommandOption.DeleteProject. Each
 * returns the parameter given to its constructor through Parameter, unchanged.
 */
namespace PbApplication
{
    public class ProjectCommand : ICommandLineCmd
    {
        /// <summary>
        /// Holds whatever the constructor received, null included; nothing here checks it.
        /// </summary>
        private ProjectParameter m_Parameter = null;

        public ProjectCommand(ProjectParameter parameter)
        {
            m_Parameter = parameter;
        }

        #region ICommandLine メンバ

        public ICommandLineParameter Parameter
        {
            get { return m_Parameter; }
        }

        public CommandOption CommandOption
        {
            get { return CommandOption.Project; }
        }

        #endregion
    }

    public class DeleteProjectCommand : ICommandLineCmd
    {
        private DeleteProjectParameter m_Parameter;

        public DeleteProjectCommand(DeleteProjectParameter param)
        {
            m_Parameter = param;
        }
        #region ICommandLine メンバ

        public ICommandLineParameter Parameter
        {
            get { return m_Parameter; }
        }

        public CommandOption CommandOption
        {
            get { return CommandOption.DeleteProject; }
        }

        #endregion
    }
}

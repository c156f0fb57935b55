/*
 * Command-line command with the Quit option and no parameter; CommandLineMgr places it first in
 * its list.
 */
namespace PbApplication
{
    public class QuitCommand : ICommandLineCmd
    {

        #region ICommandLineCmd Members

        public ICommandLineParameter Parameter
        {
            get { return null; }
        }

        public CommandOption CommandOption
        {
            get { return CommandOption.Quit; }
        }

        #endregion
    }
}
